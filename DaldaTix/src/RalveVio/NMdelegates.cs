/*
 * Declares the delegate signatures used for events. Every delegate except one takes the raising
 * object plus a matching event-args type, so handlers for each event share one standard shape.
 */
namespace RalveVio
{
	public delegate void XmlDocumentEventHandler(object sender, XmlDocumentEventArgs e);
	/// <summary>
	/// Unlike its neighbours, this delegate passes no sender or args object, only an integer winID
	/// and two double values.
	/// </summary>
	public delegate void ToolButtonDelegate(int winID, double x, double y);
	public delegate void WindowTextEventHandler(object sender, WindowTextEventArgs e);
	public delegate void MbxEventHandler(object sender, MbxEventArgs e);
	public delegate void MbxStartEventHandler(object sender, MbxStartEventArgs e);
	public delegate void MessageWin32EventHandler(object sender, MessageWin32EventArgs e);
	public delegate void MaximizedEventHandler(object sender, MaximizedEventArgs e);
	public delegate void WinIDEventHandler(object sender, WinIDEventArgs e);
}
