using UnityEngine;
using InControl;

namespace InControl {
	// A custom control source must derive from InputControlSource and implement its methods.
	public interface InputControlSource
	{
		/// <summary>
		/// An implementer supplies an analog value and a boolean state for the given device.
		/// </summary>
		float GetValue( InputDevice inputDevice );
		bool GetState( InputDevice inputDevice );
	}


	// Used to log messages.
	// Information, warnings, and errors can be distiguished.
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}

	/// <summary>
	/// Tells a LogMessage's info, warnings and errors apart.
	/// </summary>
	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}
}
