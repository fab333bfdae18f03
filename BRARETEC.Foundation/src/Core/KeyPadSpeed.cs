/*
 * Sets keypad speed to Low 1, Medium 2, or High 3. Zero is unnamed.
 */
namespace BRARETEC.Foundation.Core
{
    public enum KeyPadSpeed 
    {
        Low = 1,
        Medium = 2,
        High = 3,
    }
}
