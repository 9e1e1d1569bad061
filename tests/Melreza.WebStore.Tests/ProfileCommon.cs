using Melreza.WebStore.Yosemite.Web.Runtime.Profile;

/// <summary>
/// The class a site's build makes from its profile section (inherits="...YosemiteProfile"), found by ProfileBase as
/// "ProfileCommon" in the App_Code assembly; TestConfig.Accounts makes this assembly stand for it.
/// </summary>
public class ProfileCommon : YosemiteProfile
{
}
