using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    [Serializable]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name="GetSellerInformationResponse.StoreInformation", Namespace="http://schemas.datacontract.org/2004/07/Melreza.Himalaya.Extensions.DemoBuilder.Services")]
    [DebuggerStepThrough]
    public class GetSellerInformationResponseStoreInformation : object, IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private string CodeField;
        
        [OptionalField]
        private Guid StoreIdField;
        
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember]
        public string Code
        {
            get
            {
                return this.CodeField;
            }
            set
            {
                if ((object.ReferenceEquals(this.CodeField, value) != true))
                {
                    this.CodeField = value;
                    this.RaisePropertyChanged("Code");
                }
            }
        }
        
        [DataMember]
        public Guid StoreId
        {
            get
            {
                return this.StoreIdField;
            }
            set
            {
                if ((this.StoreIdField.Equals(value) != true))
                {
                    this.StoreIdField = value;
                    this.RaisePropertyChanged("StoreId");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;

            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
