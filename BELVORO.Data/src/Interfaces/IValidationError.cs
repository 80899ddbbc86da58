/*
 * Internal read-only view of one validation failure: an integer position, the element and the
 * message text.
 */
namespace BELVORO.Data.Interfaces
{
    internal interface IValidationError
    {
        int ErrorPosition
        {
            get;
        }

        string ErrorElement
        {
            get;
        }

        string ErrorMessage
        {
            get;
        }
    }
}
