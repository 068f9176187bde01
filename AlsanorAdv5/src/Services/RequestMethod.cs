/*
 * HTTP verbs accepted by Request; CreateRequest passes each name as the method string.
 */
namespace Alsanor.Adv5.Services
{
    public enum RequestMethod
    {
        GET,
        POST,
    }
}
