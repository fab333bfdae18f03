/*
 * Event payload with no data; the event itself is the signal.
 */
namespace BRARETEC.Foundation.Bootstrap
{
    public class ActivateSoftwareKeyEventArgs
    {
        public ActivateSoftwareKeyEventArgs()
        {
        }
    }
}
