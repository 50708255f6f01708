/*
 * Masks an account id for display, hiding the middle of a phone number or part of a mail address's
 * local part.
 */
using Sytazo.Linq;
using JalviRa.Utils;

namespace JalviRa.Apis.Services.Account.WebService;

public static class AccountTextHelper
{
    public static string DesensitizeAccountId(string accountId)
    {
        // Null, empty or whitespace input comes back unchanged.
        if (string.IsNullOrWhiteSpace(accountId))
        {
            return accountId;
        }

        if (RegexUtilities.IsValidPhoneNumber(accountId))
        {
            // Keeps the first three characters and everything from index 7 on. For example, an
            // 11-character number keeps 3 + 4 characters with four stars between them.
            return $"{accountId[..3]}****{accountId[7..]}";
        }

        if (RegexUtilities.IsValidMail(accountId))
        {
            var atIndex = accountId.FirstIndexOf(c => c == '@');
            // Keeps two thirds of the local part, rounded down, and stars the rest, rounded up, so
            // the two always add up to the local part's length. For example, '@' at index 6 keeps
            // 4 characters and adds 2 stars before the domain.
            return $"{accountId[..(atIndex * 2 / 3)]}{new string('*', (int)Math.Ceiling(atIndex / 3.0))}{accountId[atIndex..]}";
        }

        // Input that is neither a phone number nor a mail address becomes an empty string.
        return "";
    }
}
