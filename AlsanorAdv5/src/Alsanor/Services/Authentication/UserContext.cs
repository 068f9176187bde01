namespace Alsanor.Services.Authentication
{
    /// <summary>
    /// The credentials of an SBS user: its id, the password that signs its requests and the id of
    /// the device it was created on. Field names follow the server's JSON.
    /// </summary>
    public class UserContext
    {
        public string user_id;
        public string password;
        public string device_id;

        public UserContext Copy()
        {
            return (UserContext)MemberwiseClone();
        }
    }
}
