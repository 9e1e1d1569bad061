namespace Melreza.WebStore.Client.Melreza_WebStore_Extensions_Newsletter {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class NewsletterServiceClient : System.ServiceModel.ClientBase<NewsletterService>, NewsletterService {
        
        public NewsletterServiceClient() {
        }
        
        public NewsletterServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public NewsletterServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NewsletterServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NewsletterServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Collections.Generic.Dictionary<string, string> GetLists() {
            return this.Channel.GetLists();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, string>> GetListsAsync() {
            return this.Channel.GetListsAsync();
        }
        
        public System.Collections.Generic.Dictionary<string, string> GetSubscriberLists(string emailAddress) {
            return this.Channel.GetSubscriberLists(emailAddress);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, string>> GetSubscriberListsAsync(string emailAddress) {
            return this.Channel.GetSubscriberListsAsync(emailAddress);
        }
        
        public SubscriptionStatus Subscribe(string list, string emailAddress, string firstName, string lastName, string ip) {
            return this.Channel.Subscribe(list, emailAddress, firstName, lastName, ip);
        }
        
        public System.Threading.Tasks.Task<SubscriptionStatus> SubscribeAsync(string list, string emailAddress, string firstName, string lastName, string ip) {
            return this.Channel.SubscribeAsync(list, emailAddress, firstName, lastName, ip);
        }
        
        public System.Collections.Generic.Dictionary<string, SubscriptionStatus> SubscribeToLists(string[] lists, string emailAddress, string firstName, string lastName, string ip) {
            return this.Channel.SubscribeToLists(lists, emailAddress, firstName, lastName, ip);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, SubscriptionStatus>> SubscribeToListsAsync(string[] lists, string emailAddress, string firstName, string lastName, string ip) {
            return this.Channel.SubscribeToListsAsync(lists, emailAddress, firstName, lastName, ip);
        }
        
        public UnsubscriptionStatus Unsubscribe(string list, string emailAddress) {
            return this.Channel.Unsubscribe(list, emailAddress);
        }
        
        public System.Threading.Tasks.Task<UnsubscriptionStatus> UnsubscribeAsync(string list, string emailAddress) {
            return this.Channel.UnsubscribeAsync(list, emailAddress);
        }
        
        public System.Collections.Generic.Dictionary<string, UnsubscriptionStatus> UnsubscribeToLists(string[] lists, string emailAddress) {
            return this.Channel.UnsubscribeToLists(lists, emailAddress);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, UnsubscriptionStatus>> UnsubscribeToListsAsync(string[] lists, string emailAddress) {
            return this.Channel.UnsubscribeToListsAsync(lists, emailAddress);
        }
        
        public bool IsSubscribed(string list, string emailAddress) {
            return this.Channel.IsSubscribed(list, emailAddress);
        }
        
        public System.Threading.Tasks.Task<bool> IsSubscribedAsync(string list, string emailAddress) {
            return this.Channel.IsSubscribedAsync(list, emailAddress);
        }
        
        public System.Collections.Generic.Dictionary<string, bool> ListsSubscribed(string[] lists, string emailAddress) {
            return this.Channel.ListsSubscribed(lists, emailAddress);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, bool>> ListsSubscribedAsync(string[] lists, string emailAddress) {
            return this.Channel.ListsSubscribedAsync(lists, emailAddress);
        }
        
        public System.Collections.Generic.Dictionary<string, UpdatingStatus> UpdateSubscriberEmail(string oldEmailAddress, string newEmailAddress, string firstName, string lastName) {
            return this.Channel.UpdateSubscriberEmail(oldEmailAddress, newEmailAddress, firstName, lastName);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, UpdatingStatus>> UpdateSubscriberEmailAsync(string oldEmailAddress, string newEmailAddress, string firstName, string lastName) {
            return this.Channel.UpdateSubscriberEmailAsync(oldEmailAddress, newEmailAddress, firstName, lastName);
        }
    }
}
