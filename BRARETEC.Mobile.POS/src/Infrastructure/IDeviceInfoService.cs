using System;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Platform-independent device facts; each platform supplies its own implementation.
	/// </summary>
	public interface IDeviceInfoService
	{
		/// <summary>
		/// Gets a platform independent device id
		/// </summary>
		/// <value>The identifier.</value>
		string Id { get; }

		/// <summary>
		/// Gets the device manufacturer.
		/// </summary>
		/// <value>The manufacturer.</value>
		string Manufacturer { get; }

		/// <summary>
		/// Gets the device model, e.g. Nexus 5, iPhone 5S, Lumia 520
		/// </summary>
		/// <value>The model.</value>
		string Model { get; }

		/// <summary>
		/// Gets the device version, full version string with build
		/// </summary>
		/// <value>The device version.</value>
		string DeviceVersion { get; }

		/// <summary>
		/// Gets the device version number which is just major.minor.patch
		/// </summary>
		/// <value>The device version number.</value>
		Version DeviceVersionNumber { get; }

		/// <summary>
		/// Gets the application version name.
		/// </summary>
		/// <value>The name of the application version.</value>
		string ApplicationVersionName { get; }

		/// <summary>
		/// Gets the device OS.
		/// </summary>
		/// <value>The operating system.</value>
		string OperatingSystem { get; }

		/// <summary>
		/// Gets the OS platform.
		/// </summary>
		/// <value>The platform.</value>
		Platform Platform { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is front camera available.
		/// </summary>
		/// <value><c>true</c> if this instance is front camera available; otherwise, <c>false</c>.</value>
		bool IsFrontCameraAvailable { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is rear camera available.
		/// </summary>
		/// <value><c>true</c> if this instance is rear camera available; otherwise, <c>false</c>.</value>
		bool IsRearCameraAvailable { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is running in the simulator (in iOS) or emulator (in Android)/
		/// </summary>
		/// <value><c>true</c> if this instance is simulator; otherwise, <c>false</c>.</value>
		bool IsSimulator { get; }

		/// <summary>
		/// Gets the display density.
		/// </summary>
		/// <value>The display density.</value>
		float Density { get; }

		/// <summary>
		/// Gets the scaled display density.
		/// </summary>
		/// <value>The scaled display density.</value>
		float ScaledDensity { get; }

		/// <summary>
		/// Gets the native assembly/binary build date.
		/// </summary>
		/// <value>The build date.</value>
		DateTime BuildDate { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is an ipad.
		/// This does not look at the form factor of the app, but rather the 
		/// actual device
		/// </summary>
		/// <value><c>true</c> if this instance is ipad; otherwise, <c>false</c>.</value>
		bool IsiPad { get; }

        /// <summary>
        /// Gets the height of the screen.
        /// </summary>
        /// <value>The height of the screen.</value>
        int ScreenHeight { get; }

        /// <summary>
        /// Gets the width of the screen.
        /// </summary>
        /// <value>The width of the screen.</value>
        int ScreenWidth { get; }
    }
}
