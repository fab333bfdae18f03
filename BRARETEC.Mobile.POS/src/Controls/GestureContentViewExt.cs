/*
 * Relays platform gesture events to bindable commands and to a pressed flag. InvokeGestureEvent
 * runs TapCommand or DownCommand for their tap events. On a press it sets IsPressed and starts a
 * loop that runs RepeatCommand about every 50 ms until a release event clears IsPressed. IsPressed
 * is the only state shared by the repeat loop and the release path.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BRARETEC.Mobile.POS.Controls.Gestures;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls {
  public class GestureContentViewExt : ContentView {
    
    #region Dependency Properties

    public static readonly BindableProperty GestureEnabledProperty = BindableProperty.Create<GestureContentViewExt, bool>(p => p.GestureEnabled, true, BindingMode.TwoWay);

    public bool GestureEnabled {
      get { return (bool)GetValue(GestureEnabledProperty); }
      set { SetValue(GestureEnabledProperty, value); }
    }

    public static readonly BindableProperty IsPressedProperty = BindableProperty.Create<GestureContentViewExt, bool>(p => p.IsPressed, false, BindingMode.TwoWay);

    public bool IsPressed {
      get { return (bool)GetValue(IsPressedProperty); }
      set { SetValue(IsPressedProperty, value); }
    }

    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create<GestureContentViewExt, ICommand>(p => p.TapCommand, null, BindingMode.TwoWay);

    public ICommand TapCommand {
      get { return (ICommand)GetValue(TapCommandProperty); }
      set { SetValue(TapCommandProperty, value); }
    }

    public static readonly BindableProperty RepeatCommandProperty = BindableProperty.Create<GestureContentViewExt, ICommand>(p => p.RepeatCommand, null, BindingMode.TwoWay);

    public ICommand RepeatCommand {
      get { return (ICommand)GetValue(RepeatCommandProperty); }
      set { SetValue(RepeatCommandProperty, value); }
    }

    public static readonly BindableProperty DownCommandProperty = BindableProperty.Create<GestureContentViewExt, ICommand>(p => p.DownCommand, null, BindingMode.TwoWay);

    public ICommand DownCommand {
      get { return (ICommand)GetValue(DownCommandProperty); }
      set { SetValue(DownCommandProperty, value); }
    }

    #endregion

    /// <summary>
    /// A command runs only when it is set and CanExecute(null) returns true; DoubleTap, LongPress,
    /// Repeat and any other event value are ignored.
    /// </summary>
    public void InvokeGestureEvent(GestureEvent gestureEvent) {

      switch (gestureEvent) {
        case GestureEvent.SingleTap:
          if (TapCommand != null && TapCommand.CanExecute(null))
            TapCommand.Execute(null);
          break;

		case GestureEvent.DownTap:
		  if (DownCommand != null && DownCommand.CanExecute (null))
			DownCommand.Execute (null);
		  break;

        case GestureEvent.DownEvent:
          // IsPressed must be set before the loop starts, because the loop tests it first; this
          // makes RepeatCommand fire immediately on press rather than after one period.
          IsPressed = true;
          ExecuteRepeatCommand();
          break;

        case GestureEvent.ReleaseEvent:
          IsPressed = false;
          break;

        case GestureEvent.DoubleTap:
        case GestureEvent.LongPress:
        case GestureEvent.Repeat:
        default:
          break;
      }
    }

    #region Private Methods

    /// <summary>
    /// Target period of the repeat loop, in milliseconds.
    /// </summary>
    private const int RepetitionFrequency = 50;

    /// <summary>
    /// Being async void, the caller does not wait for it, so the loop keeps going while later
    /// gesture events arrive and stops at its next check once IsPressed is false.
    /// </summary>
    private async void ExecuteRepeatCommand() {
      TimeSpan executionFrequencyTime = TimeSpan.FromMilliseconds(RepetitionFrequency);

      while (IsPressed) {
        DateTime executionStartTime = DateTime.Now;

        // RepeatCommand runs on a thread-pool thread and is awaited before the pass is timed.
        await Task.Run(() => {
                          if (RepeatCommand != null && RepeatCommand.CanExecute(null)) {
                            RepeatCommand.Execute(null);
                          }
                        });

        TimeSpan timeOfExecution = DateTime.Now - executionStartTime;
        // Pads each pass up to the period: a command taking 20 ms is followed by a 30 ms delay,
        // and one taking 60 ms by none.
        if (executionFrequencyTime > timeOfExecution) {
             await Task.Delay(executionFrequencyTime - timeOfExecution);
        }
      }
    }

    #endregion

  }
}
