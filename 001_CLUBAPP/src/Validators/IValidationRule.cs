/*
 * One rule: Check tests a value of type T, and the rule carries a settable message.
 */
namespace CLUBAPP.Validators
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }
}
