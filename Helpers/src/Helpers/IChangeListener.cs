/*
 * Contract for objects told of a change through a sender and event arguments.
 */
namespace Helpers
{
    #region Using directives.
    using System;
    #endregion

    #region IChangeListener
    public interface IChangeListener
	{
		void Notify(object sender, EventArgs e);
	}
    #endregion
}
