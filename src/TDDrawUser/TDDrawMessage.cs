namespace TDDrawUser
{
	/// <summary>
	/// Messages a child control takes through its Message(message, value) call.
	/// Setup and Size are the older names of ChangeDevice and SetRectangle and carry the same values.
	/// </summary>
	public enum TDDrawMessage
	{
		/// <summary>Value: the TDDraw.TDDevice the control now draws on, or null to detach it.</summary>
		ChangeDevice = 1,
		/// <summary>Value: the control's new Rectangle.</summary>
		SetRectangle = 2,
		/// <summary>Same as ChangeDevice.</summary>
		Setup = ChangeDevice,
		/// <summary>Same as SetRectangle.</summary>
		Size = SetRectangle
	}
}
