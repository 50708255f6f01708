// Replacement of Sytazo.Net.WebServices.AuthManage.Apis.Users (the maker's user-management API client): the code
// imports this namespace and calls nothing of it.
namespace Sytazo.Net.WebServices.AuthManage.Apis.Users;

/// <summary>
/// Holds the namespace; the code uses none of its members.
/// </summary>
public static class UserApis
{
}
