namespace RenmeTo
{
    /// <summary>
    /// Texts of the user dialog; the two commands take the user name and the masked password.
    /// </summary>
    public static class MWords
    {
        public const string USER_CREATE = "New User";
        public const string USER_CREATE_USER = "Create a new user";
        public const string USER_CREATE_LOGIN = "Create a login";
        public const string OPERATION_CONFIRMATION = "Confirmation";
        public const string WARNING_EMPTY_PASSWORDS = "The password cannot be empty.";
        public const string ERROR_LOGIN_EDIT = "Unable to create the user";
        public const string ERROR_LOGIN_UPDATE = "Unable to update the user";
        public const string USER_LOGIN_ADD_READ_ONLY_COMMAND = "db.addUser(\"{0}\", \"{1}\", true)";
        public const string USER_LOGIN_ADD_READ_WRITE_COMMAND = "db.addUser(\"{0}\", \"{1}\", false)";
    }

    /// <summary>
    /// Texts looked up by key; the key itself when there is none.
    /// </summary>
    public static class MLocalizer
    {
        public static string GetString(string key)
        {
            return key == "LOADING" ? "Loading..." : key;
        }
    }
}
