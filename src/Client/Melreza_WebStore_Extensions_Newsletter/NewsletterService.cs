using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Melreza.WebStore.Client.Melreza_WebStore_Extensions_Newsletter {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName="Melreza.WebStore.Client.Melreza_WebStore_Extensions_Newsletter.NewsletterService")]
    public interface NewsletterService {
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/GetLists", ReplyAction="http://tempuri.org/NewsletterService/GetListsResponse")]
        System.Collections.Generic.Dictionary<string, string> GetLists();
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/GetLists", ReplyAction="http://tempuri.org/NewsletterService/GetListsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, string>> GetListsAsync();
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/GetSubscriberLists", ReplyAction="http://tempuri.org/NewsletterService/GetSubscriberListsResponse")]
        System.Collections.Generic.Dictionary<string, string> GetSubscriberLists(string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/GetSubscriberLists", ReplyAction="http://tempuri.org/NewsletterService/GetSubscriberListsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, string>> GetSubscriberListsAsync(string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/Subscribe", ReplyAction="http://tempuri.org/NewsletterService/SubscribeResponse")]
        SubscriptionStatus Subscribe(string list, string emailAddress, string firstName, string lastName, string ip);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/Subscribe", ReplyAction="http://tempuri.org/NewsletterService/SubscribeResponse")]
        System.Threading.Tasks.Task<SubscriptionStatus> SubscribeAsync(string list, string emailAddress, string firstName, string lastName, string ip);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/SubscribeToLists", ReplyAction="http://tempuri.org/NewsletterService/SubscribeToListsResponse")]
        System.Collections.Generic.Dictionary<string, SubscriptionStatus> SubscribeToLists(string[] lists, string emailAddress, string firstName, string lastName, string ip);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/SubscribeToLists", ReplyAction="http://tempuri.org/NewsletterService/SubscribeToListsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, SubscriptionStatus>> SubscribeToListsAsync(string[] lists, string emailAddress, string firstName, string lastName, string ip);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/Unsubscribe", ReplyAction="http://tempuri.org/NewsletterService/UnsubscribeResponse")]
        UnsubscriptionStatus Unsubscribe(string list, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/Unsubscribe", ReplyAction="http://tempuri.org/NewsletterService/UnsubscribeResponse")]
        System.Threading.Tasks.Task<UnsubscriptionStatus> UnsubscribeAsync(string list, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/UnsubscribeToLists", ReplyAction="http://tempuri.org/NewsletterService/UnsubscribeToListsResponse")]
        System.Collections.Generic.Dictionary<string, UnsubscriptionStatus> UnsubscribeToLists(string[] lists, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/UnsubscribeToLists", ReplyAction="http://tempuri.org/NewsletterService/UnsubscribeToListsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, UnsubscriptionStatus>> UnsubscribeToListsAsync(string[] lists, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/IsSubscribed", ReplyAction="http://tempuri.org/NewsletterService/IsSubscribedResponse")]
        bool IsSubscribed(string list, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/IsSubscribed", ReplyAction="http://tempuri.org/NewsletterService/IsSubscribedResponse")]
        System.Threading.Tasks.Task<bool> IsSubscribedAsync(string list, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/ListsSubscribed", ReplyAction="http://tempuri.org/NewsletterService/ListsSubscribedResponse")]
        System.Collections.Generic.Dictionary<string, bool> ListsSubscribed(string[] lists, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/ListsSubscribed", ReplyAction="http://tempuri.org/NewsletterService/ListsSubscribedResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, bool>> ListsSubscribedAsync(string[] lists, string emailAddress);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/UpdateSubscriberEmail", ReplyAction="http://tempuri.org/NewsletterService/UpdateSubscriberEmailResponse")]
        System.Collections.Generic.Dictionary<string, UpdatingStatus> UpdateSubscriberEmail(string oldEmailAddress, string newEmailAddress, string firstName, string lastName);
        
        [OperationContract(Action="http://tempuri.org/NewsletterService/UpdateSubscriberEmail", ReplyAction="http://tempuri.org/NewsletterService/UpdateSubscriberEmailResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, UpdatingStatus>> UpdateSubscriberEmailAsync(string oldEmailAddress, string newEmailAddress, string firstName, string lastName);
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionStatus", Namespace="http://schemas.datacontract.org/2004/07/Melreza.WebStore.Extensions.Newsletter.Servi" +
        "ces")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SubscriptionStatus {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OK = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AlreadySubscribed = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoSubscriptionNewsletterContentType = 3,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="UnsubscriptionStatus", Namespace="http://schemas.datacontract.org/2004/07/Melreza.WebStore.Extensions.Newsletter.Servi" +
        "ces")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum UnsubscriptionStatus {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OK = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownEmailAddress = 2,
    }
}
