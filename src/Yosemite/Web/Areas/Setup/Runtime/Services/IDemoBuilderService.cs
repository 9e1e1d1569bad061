namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;


    [ServiceContract(Namespace = "http://schemas.melreza.org/Services/1.0/DemoMaker/", ConfigurationName="DemoBuilder.DemoBuilderService")]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IDemoBuilderService
    {
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/GetSellerInformation", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/GetSellerInformationR" +
            "esponse")]
        GetSellerInformationResponse GetSellerInformation(GetSellerInformationRequest request);

        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/GetSellerInformation", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/GetSellerInformationR" +
            "esponse")]
        Task<GetSellerInformationResponse> GetSellerInformationAsync(GetSellerInformationRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateSeller", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateSellerRespon" +
            "se")]
        CreateSellerResponse CreateSeller(CreateSellerRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateSeller", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateSellerRespon" +
            "se")]
        Task<CreateSellerResponse> CreateSellerAsync(CreateSellerRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/BeginCreateStore", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/BeginCreateStoreR" +
            "esponse")]
        BeginCreateStoreResponse BeginCreateStore(BeginCreateStoreRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/BeginCreateStore", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/BeginCreateStoreR" +
            "esponse")]
        Task<BeginCreateStoreResponse> BeginCreateStoreAsync(BeginCreateStoreRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateStorePro" +
            "gress", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateStoreProgressR" +
            "esponse")]
        CreateStoreProgressResponse CreateStoreProgress(CreateStoreProgressRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateStorePro" +
            "gress", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateStoreProgressR" +
            "esponse")]
        Task<CreateStoreProgressResponse> CreateStoreProgressAsync(CreateStoreProgressRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/SendConfirmation" +
            "Mail", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/SendConfirmationMailResp" +
            "onse")]
        SendConfirmationMailResponse SendConfirmationMail(SendConfirmationMailRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/SendConfirmation" +
            "Mail", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/SendConfirmationMailResp" +
            "onse")]
        Task<SendConfirmationMailResponse> SendConfirmationMailAsync(SendConfirmationMailRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateAdminist" +
            "rator", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateAdministratorRe" +
            "sponse")]
        CreateAdministratorResponse CreateAdministrator(CreateAdministratorRequest request);
        
        [OperationContract(Action="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateAdminist" +
            "rator", ReplyAction="http://schemas.melreza.org/Services/1.0/DemoMaker/DemoBuilderService/CreateAdministratorRe" +
            "sponse")]
        Task<CreateAdministratorResponse> CreateAdministratorAsync(CreateAdministratorRequest request);
    }
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="CreateStoreConfiguration", Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/")]
    public enum CreateStoreConfiguration : byte 
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Blank = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Basic = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PreConfigured = 2,
    }
}
