using System;
using System.Text.RegularExpressions;

namespace Common.Net
{
    /// <summary>
    /// Validation class to verify login/register data.
    /// </summary>
    public static class Validation
    {
        public const int MaxPasswordLength = 32;

        public const int MinPasswordLength = 6;

        public const int MaxUsernameLength = 20;

        public const int MinUsernameLength = 3;

        public const int MinGuildnameLength = 3;

        public const int MaxGuildnameLength = 20;

        public static Error GuildPreValidation(string guildname)
        {
            // trim the parameters
            if (guildname != null)
            {
                guildname = guildname.Trim();
            }

            // check whether Guild name is too short
            if (guildname != null && guildname.Length < MinGuildnameLength)
            {
                return new Error(ErrorCode.GuildNameTooShort);
            }

            // check whether Guild name is too long
            if (guildname != null && guildname.Length > MaxGuildnameLength)
            {
                return new Error(ErrorCode.GuildNameTooLong);
            }

            // everything is fine
            return new Error(ErrorCode.None);
        }

        /// <summary>
        /// Compare the password with the repeated one.
        /// </summary>
        /// <returns>Null in case of success, otherwise an Error.</returns>
        public static Error PasswordMatch(string password, string repeatedPassword)
        {
            if (password != repeatedPassword)
            {
                return new Error(ErrorCode.RepeatedPasswordNotCorrect);
            }
            return null;
        }

        public static Error ValidatePassword(string password)
        {
            // check whether password is too short
            if (password.Length < MinPasswordLength)
            {
                return new Error(ErrorCode.PasswordTooShort);
            }

            // check whether password is too long
            if (password.Length > MaxPasswordLength)
            {
                return new Error(ErrorCode.PasswordTooLong);
            }

            return null;
        }

        public static ErrorCode AccountPreValidation(string email, string password, string repeatedPassword, string username)
        {
            // check whether mail address is valid
            if (!IsValidEmail(email))
            {
                return ErrorCode.AccountNameIsNotAnEmail;
            }

            Error error = ValidatePassword(password);
            if (error != null)
            {
                return error.Code;
            }

            ErrorCode usernameError = ValidateUserName(username);
            if (usernameError != ErrorCode.None)
            {
                return usernameError;
            }

            // check whether password equals repeatedpassword
            Error passwordSafetyMatchError = PasswordMatch(password, repeatedPassword);
            return passwordSafetyMatchError != null ? passwordSafetyMatchError.Code : ErrorCode.None;
        }

        public static ErrorCode ValidateUserName(string username)
        {
            // trim the parameters
            if (username != null)
            {
                username = username.Trim();
            }

            // check whether username is too short
            if (username != null && username.Length < MinUsernameLength)
            {
                return ErrorCode.UsernameTooShort;
            }

            // check whether username is too long
            if (username != null && username.Length > MaxUsernameLength)
            {
                return ErrorCode.UsernameTooLong;
            }

            // everything is fine
            return ErrorCode.None;
        }

        public static ErrorCode ValidateEmail(string email)
        {
            // check whether mail address is valid
            if (!IsValidEmail(email))
            {
                return ErrorCode.AccountNameIsNotAnEmail;
            }
            return ErrorCode.None;
        }

        /// <summary>
        /// Checks whether the given string might be an email address.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            Regex reg = new Regex(@"[\w-]+@([\w-]+\.)+[\w-]+", RegexOptions.None);
            return !string.IsNullOrEmpty(email) && reg.IsMatch(email);
        }
    }
}
