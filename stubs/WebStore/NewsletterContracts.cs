/* Stands in for the data contract of the store server's newsletter extension (its UpdateSubscriberEmail answer). */
namespace Melreza.WebStore.Client.Melreza_WebStore_Extensions_Newsletter { public enum UpdatingStatus { OK, Error } }
