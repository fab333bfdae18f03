/*
 * Turns resource keys into localized UI text and dialogs. LocalizedStringBehavior looks up its
 * StringId in the string resources for the service's current UI culture, formats the result with
 * Parameters, and writes it into the attached Label whenever either property changes.
 * ShowAlertAction is an IAction whose Execute shows a dialog. The resource text is split on '|'
 * into a title and a message, and the message is formatted with AlertContentParameters.
 * AlertOptions then picks a one-button alert or a two-button confirm, and the answer selects an
 * entry of Commands to run, followed by DisappearCommand.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Xamarin.Forms;

using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.Behaviors
{
	public class LocalizedStringBehavior: FoundationBehavior<BindableObject>
	{
		#region DependentProperties		

		public static readonly BindableProperty StringIdProperty =
		   BindableProperty.Create<LocalizedStringBehavior, object>(p => p.StringId, null, defaultBindingMode: BindingMode.OneWay);

		public object StringId
		{
			get { return GetValue(StringIdProperty); }
			set
			{
				SetValue(StringIdProperty, value);
			}
		}

		public static readonly BindableProperty ParametersProperty = 
		   BindableProperty.Create<LocalizedStringBehavior, object>(p => p.Parameters, null, defaultBindingMode: BindingMode.TwoWay);

		public object Parameters
		{
			get { return GetValue(ParametersProperty); }
			set
			{
				SetValue(ParametersProperty, value);
			}
		}
		#endregion
		/// <summary>
		/// Only these two names trigger a refresh, so the Label gets no text until StringId or
		/// Parameters is set.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName = null)
		{
			if (propertyName == "Parameters" || propertyName == "StringId")
			{
				UpdateStringResource();
			}
		}

		private void UpdateStringResource()
		{
			// Associated objects other than a Label, and a null StringId, leave the current text
			// untouched.
			if (StringId != null && AssociatedObject is Xamarin.Forms.Label) {
				Xamarin.Forms.Label control = AssociatedObject as Xamarin.Forms.Label;
				if (control != null) {
					var localizationService = ServiceLocator.Resolve<ILocalizationService> ();

					// StringId is turned into a key with Convert.ToString, so a non-string value
					// such as a number is looked up by its text form.
					var stringSource = Resources.Strings.ResourceManager.GetString (Convert.ToString (StringId), localizationService.GetCurrentUICultureInfo());

					// With no Parameters the raw resource value is shown unformatted, which is
					// null when the key is missing. With Parameters set, a missing or empty value
					// becomes an empty string instead.
					if (Parameters != null) {
						if (!string.IsNullOrEmpty (stringSource)) {
							// An array supplies the whole argument list ({0}, {1}, ...), while any
							// other object fills only {0}.
							if (Parameters is object[]) {
								stringSource = localizationService.StringFormat (stringSource, (object[])Parameters);
							} else {
								stringSource = localizationService.StringFormat (stringSource, Parameters);
							} 
						}
						else{
							stringSource = string.Empty;
						}														
					} 
						
					control.Text = stringSource;						
				}
			}					
		}
	}

	/// <summary>
	/// Child elements written inside this action in XAML are added to Commands.
	/// </summary>
	[ContentPropertyAttribute("Commands")]
	public class ShowAlertAction :BindableObject, IAction
	{
		public static readonly BindableProperty AlertContentProperty =
		   BindableProperty.Create<ShowAlertAction, string>(p => p.AlertContent, null, defaultBindingMode: BindingMode.OneWay);

		public string AlertContent
		{
			get { return (string)GetValue(AlertContentProperty); }
			set
			{
				SetValue(AlertContentProperty, value);
			}
		}

		public static readonly BindableProperty AlertContentParametersProperty = 
		   BindableProperty.Create<ShowAlertAction, object>(p => p.AlertContentParameters, null, BindingMode.OneWay);

		public object AlertContentParameters
		{
			get { return GetValue(AlertContentParametersProperty); }
			set
			{
				SetValue(AlertContentParametersProperty, value);
			}
		}

		public static readonly BindableProperty AlertOptionsProperty = 
		   BindableProperty.Create<ShowAlertAction, AlertCommandOption>(p => p.AlertOptions, AlertCommandOption.OK, defaultBindingMode: BindingMode.OneWay);

		public AlertCommandOption AlertOptions
		{
			get { return (AlertCommandOption)GetValue(AlertOptionsProperty); }
			set
			{
				SetValue(AlertOptionsProperty, value);
			}
		}

		public static readonly BindableProperty CommandsProperty = 
		   BindableProperty.Create<ShowAlertAction, ObservableCollection<AlertCommand>> (p => p.Commands, null, defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty DisappearCommandProperty = 
		   BindableProperty.Create<ShowAlertAction, ICommand>(p => p.DisappearCommand, null, defaultBindingMode: BindingMode.OneWay);

		public ICommand DisappearCommand
		{
			get { return (ICommand)GetValue(DisappearCommandProperty); }
			set
			{
				SetValue(DisappearCommandProperty, value);
			}
		}

		/// <summary>
		/// The getter creates and stores an empty collection on first access, so XAML can add items
		/// and callers never see null.
		/// </summary>
		public ObservableCollection<AlertCommand> Commands
		{
			get { 
				var value = (ObservableCollection<AlertCommand>)GetValue(CommandsProperty);

				if (value == null) {
					value = new ObservableCollection<AlertCommand> ();
					SetValue (CommandsProperty, value);
				}

				return value;
			}
		}

		/// <summary>
		/// ShowAlert is async void, so Execute returns the sender before the user has answered.
		/// </summary>
		public object Execute(object sender, object parameter)
		{
			ShowAlert();

			return sender;
		}

		/// <summary>
		/// Each AlertCommand gets this action's binding context, so its bindings resolve against
		/// the same view model. Only entries already in Commands at that moment receive it.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			foreach (var action in Commands)
			{
				action.BindingContext = BindingContext;
			}
		}

		async private void ShowAlert()
		{
			ILocalizationService localizationService = ServiceLocator.Resolve<ILocalizationService> ();

			var titleAndContent = GetConfirmationTitleAndContent ();

			//As support argument, unrestriced format parameters
			string content;
			// Same argument rule as the label behavior: "Delete {0} items?" with the parameter 3
			// gives "Delete 3 items?".
			if (AlertContentParameters != null) {
				if (AlertContentParameters is object[]) {
					content = string.Format (localizationService.GetCurrentUICultureInfo(), titleAndContent.Item2, (object[])AlertContentParameters);
				} else { //object				
					content = string.Format(localizationService.GetCurrentUICultureInfo(), titleAndContent.Item2, AlertContentParameters);
				}
			} else {
				content = titleAndContent.Item2;
			}

			var dialogsService = UserDialogs.Instance;

			// These options show a single-button alert whose button text comes from the key built
			// from the option name; for example, Retry looks up "AlertCommand_Retry". The same
			// option is reported as the answer once the alert closes. Options that match none of
			// the branches below show nothing and run no command.
			if (AlertOptions == AlertCommandOption.OK ||
			     AlertOptions == AlertCommandOption.Cancel ||
			     AlertOptions == AlertCommandOption.Yes ||
			     AlertOptions == AlertCommandOption.No ||
			     AlertOptions == AlertCommandOption.Retry
			) {
				await dialogsService.AlertAsync (new AlertConfig {
					Title = titleAndContent.Item1,
					Message = content,
					OkText = Resources.Strings.ResourceManager.GetString(string.Format("AlertCommand_{0}",AlertOptions), localizationService.GetCurrentUICultureInfo())
				});

				ExecuteCommand(AlertOptions);
			} else if (AlertOptions == AlertCommandOption.OKCancel) {
				// A confirm returns true for the first button, which maps to OK here and to Yes or
				// Retry in the branches below.
				var result = await dialogsService.ConfirmAsync (new ConfirmConfig {
					Title = titleAndContent.Item1,
					Message = content,
					OkText = Resources.Strings.AlertCommand_OK,
					CancelText = Resources.Strings.AlertCommand_Cancel
				});

				ExecuteCommand (result ? AlertCommandOption.OK : AlertCommandOption.Cancel);
			} else if (AlertOptions == AlertCommandOption.YesNo) {
				var result = await dialogsService.ConfirmAsync (new ConfirmConfig{
					Title = titleAndContent.Item1,
					Message = content,
					OkText = Resources.Strings.AlertCommand_Yes,
					CancelText = Resources.Strings.AlertCommand_No
				});

				ExecuteCommand (result ? AlertCommandOption.Yes : AlertCommandOption.No);
			} else if (AlertOptions == AlertCommandOption.RetryCancel) {
				var result = await dialogsService.ConfirmAsync (new ConfirmConfig {
					Title = titleAndContent.Item1,
					Message = content,
					OkText = Resources.Strings.AlertCommand_Retry,
					CancelText = Resources.Strings.AlertCommand_Cancel
				});

				ExecuteCommand (result ? AlertCommandOption.Retry : AlertCommandOption.Cancel);
			}
		}

		private void ExecuteCommand ( AlertCommandOption result)
		{			
			// The first entry in Commands whose Result is the answer wins.
			var command = Commands.FirstOrDefault(c => c.Result == result);
			// An entry without a Command is skipped, the same as no match.
			if (command != null && command.Command!= null )
			{
				ExecuteCommand(command.Command, command.CommandParameter);
			}

			// DisappearCommand runs after every answer, whether or not a matching entry ran.
			ExecuteCommand(DisappearCommand, null);
		}

		private void ExecuteCommand(ICommand command, object args)
		{
			// CanExecute is asked with the same argument that Execute then receives. A null
			// command or a refusal does nothing.
			if (command != null && command.CanExecute(args))
			{
				command.Execute(args);
			}
		}

		private Tuple<string,string> GetConfirmationTitleAndContent ()
		{
			// A resource value such as "Delete|Remove item?" yields the title "Delete" and the
			// message "Remove item?". Segments after the second are ignored.
			if (string.IsNullOrEmpty (AlertContent) == false) {
				ILocalizationService localizationService = ServiceLocator.Resolve<ILocalizationService> ();

				var contentMemo = Resources.Strings.ResourceManager.GetString (AlertContent, localizationService.GetCurrentUICultureInfo());
				if (contentMemo != null) {
					var contentSet = contentMemo.Split ('|');
					if (contentSet.Length >= 2) {				
						return new Tuple<string, string> (contentSet [0], contentSet [1]);
					}
				}
			}

			// When the key is empty, not found, or has no '|', the AlertContent text itself serves
			// as both the title and the message.
			return new Tuple<string, string> (AlertContent, AlertContent);
		}
	}
}
