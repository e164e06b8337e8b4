namespace Helpers
{
	// PageLoader's answer handlers (licence re-check): refused or accepted ticket.
	public delegate void EventCallback(AuthTicket ticket);
}
