using UnityEngine;
using System;


public class ValidateEmail
{
    /// <summary>
    /// The characters allowed besides letters and digits. The loop below accepts the same set in
    /// the domain part too.
    /// </summary>
    private static string validEmailLocalCharacters = "!#$%&'*+-/=?^_`{|}~";
    // https://en.wikipedia.org/wiki/Email_address

    //Local part

    //the local-part of the email address may use any of these ASCII characters:

    //    Uppercase and lowercase Latin letters A to Z and a to z;
    //    Digits 0 to 9;
    //    Special characters ! # $ % & ' * + - / = ? ^ _ ` { | } ~;
    //    Dot ., provided that it is not the first or last character and provided also that it does not appear consecutively(e.g..John..Doe@example.com is not allowed).
    //    Space and "(),:;<>@[\] characters are allowed with restrictions(they are only allowed inside a quoted string, as described in the paragraph below, and in addition, a backslash or double-quote must be preceded by a backslash);
    //    Comments are allowed with parentheses at either end of the local-part; e.g. joe.smith( comment ) @example.com and joe.smith@example.com are both equivalent.

    public static bool validateEmailAddress(string email)
    {
        // Quoted local parts and comments are not accepted.
        if (string.IsNullOrEmpty(email))
            return false;

        if (email.Length > 254)
            return false;

        // Index 0 is checked here because the loop starts at 1. This rejects a leading dot or @.
        if (!(
            Char.IsLetterOrDigit(email[0]) ||
            validEmailLocalCharacters.Contains(email.Substring(0, 1)) 
        ))
            return false;

        bool prior_dot = false;
        bool seen_at = false;
        bool seen_valid_domain = false;

        // Char.IsLetterOrDigit also accepts non-ASCII letters and digits.
        for (int i = 1; i < email.Length; i++)
        {
            if (email[i] == '.')
            {
                if (prior_dot)
                    return false;

                if (seen_at)
                    seen_valid_domain = true;

                prior_dot = true;
            }
            else if (email[i] == '@')
            {
                if (seen_at) // no second @
                    return false;

                if (prior_dot) // no trailing dot before @
                    return false;

                // Here i equals the local-part length, which is capped at 64.
                if (i > 64) // too long local part of email
                    return false;

                if (i + 1 == email.Length) // no @ at end
                    return false;

                if (email[i + 1] == '.') // no period after @
                    return false;

                seen_at = true;
                prior_dot = false;
            }
            else if (!(
                Char.IsLetterOrDigit(email[i]) ||
                validEmailLocalCharacters.Contains(email.Substring(i, 1))
            ))
                return false;
            else
                prior_dot = false;
        }

        if (!seen_valid_domain)
            return false;

        if (prior_dot)
            return false;

        return true;
    }
}
