namespace Melreza.WebStore.Yosemite.Web.Resources.Runtime.Managers {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BasketManager {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BasketManager() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager, mise en cache, utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melreza.WebStore.Yosemite.Web.Resources.Runtime.Managers.BasketManager", typeof(BasketManager).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce panier a déjà été expédié, les modifications ne seront pas prises en compte..
        /// </summary>
        internal static string DispatchedConfirmationMessage {
            get {
                return ResourceManager.GetString("DispatchedConfirmationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La quantité {0} est invalide, la quantité a été modifiée à {1}..
        /// </summary>
        internal static string InvalidQuantityWarningMessage {
            get {
                return ResourceManager.GetString("InvalidQuantityWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le produit {0} n’a pas de prix défini, il a été supprimé du panier..
        /// </summary>
        internal static string NoPriceWarningMessage {
            get {
                return ResourceManager.GetString("NoPriceWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le produit {0} n’est plus en stock, il a été supprimé du panier..
        /// </summary>
        internal static string NoStockWarningMessage {
            get {
                return ResourceManager.GetString("NoStockWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce panier a été partiellement expédié.
        /// </summary>
        internal static string PartialyDispatchedWarningMessage {
            get {
                return ResourceManager.GetString("PartialyDispatchedWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le produit {0} est introuvable, il a été supprimé du panier..
        /// </summary>
        internal static string ProductNotFoundWarningMessage {
            get {
                return ResourceManager.GetString("ProductNotFoundWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le code promo {0} n’a pas pu être appliqué..
        /// </summary>
        internal static string PromoCodeNotApplicationWarningMessage {
            get {
                return ResourceManager.GetString("PromoCodeNotApplicationWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le code promo {0} n’a pas pu être supprimé..
        /// </summary>
        internal static string PromoCodeNotRemovedWarningMessage {
            get {
                return ResourceManager.GetString("PromoCodeNotRemovedWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le produit {0} n’est plus livrable, il a été supprimé du panier..
        /// </summary>
        internal static string UndeliverableWarningMessage {
            get {
                return ResourceManager.GetString("UndeliverableWarningMessage", resourceCulture);
            }
        }
    }
}
