using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	/// <summary>
	/// Specifies the result of the discovery operation
	/// </summary>
	public enum DiscoverResult
	{
		/// <summary>
		/// The first three values are 0, 1 and 2; from 0x04 upward each value is a single bit, so
		/// those can be combined with | and tested with HasFlag.
		/// </summary>
		None,
		OperationInvalid,
		NotMachinesFound,
		/// <summary>
		/// This value and ThereAuthenticatedDevices mirror the AreThere* properties on the
		/// discovery service.
		/// </summary>
		ThereUnAuthenticatedDevices = 0x04, 
		ThereAuthenticatedDevices = 0x08, 
		Authenticated = 0x10,
		UnAuthenticated = 0x20, 
		WithoutCredentials = 0x40, 
		ConnectionFailed = 0x80,
		StillCanRequestAppAction = 0x100,
		WasDiscovering = 0x200
	}

	/// <summary>
	/// Specifies running discovery modes
	/// </summary>
	public enum DiscoverMode
	{
		/// <summary>
		/// None is 0 and means no discovery mode has been chosen.
		/// </summary>
		None,
		AllFromLogin,
		AllBackground,
		OnlyCoreSerial
	}

	/// <summary>
	/// Ready means no scan is running; Discovering means one is in progress.
	/// </summary>
	public enum DiscoverSatus
	{
		None,
		Ready,
		Discovering,
		/// <summary>
		/// No active device: background discovery stays off until a new one is selected.
		/// </summary>
		Disabled
	}
}
