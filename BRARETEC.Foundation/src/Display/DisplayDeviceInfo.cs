/*
 * Describes a display device found on the machine: its description, name, id, index, and whether
 * it is or can be the primary display.
 */
namespace BRARETEC.Foundation.Display
{
    public class DisplayDeviceInfo
    {
        public DisplayDeviceInfo()
        {
        }

        /// <summary>
        /// Assigns each argument to the property of the same name without validating it.
        /// </summary>
        public DisplayDeviceInfo(string description, string name, string id, int idx, bool primary, bool canBePrimary)
        {
            Description = description;
            Name = name;
            Id = id;

            Idx = idx;
            Primary = primary;
            CanBePrimary = canBePrimary;
        }

        public string Description { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        public int Idx { get; set; }
        public bool Primary { get; set; }
        public bool CanBePrimary { get; set; }
    }
}
