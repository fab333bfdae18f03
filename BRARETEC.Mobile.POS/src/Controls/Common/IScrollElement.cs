/*
 * Lets a scrolling control expose start, stop and per-step scroll events, which implementers fire
 * through the matching Raise methods.
 */
using System;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls.Common
{
	public interface IScrollElement
	{
		event EventHandler OnStartScroll;
        event EventHandler OnStopScroll;
        event EventHandler<ControlScrollEventArgs> OnScroll;

		void RaiseOnScroll(float delta, float currentY);
		void RaiseOnStartScroll();
		void RaiseOnStopScroll();
	}
}
