// Stand-in for the Acr.UserDialogs package (not served here): only the members the app calls.
// A dialog stays open until whoever plays the user (the device stand-in, a test) presses one of
// its buttons through UserDialogs.OpenDialogs.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(AlertConfig config);
        Task<bool> ConfirmAsync(ConfirmConfig config);
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }

    /// <summary>An open dialog: what it shows, and its buttons to press.</summary>
    public class OpenDialog
    {
        private readonly TaskCompletionSource<bool> m_answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal OpenDialog(string title, string message, params string[] buttons)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
        }

        public string Title { get; }
        public string Message { get; }
        /// <summary>OK text first, then the cancel text of a confirmation.</summary>
        public IReadOnlyList<string> Buttons { get; }

        internal Task<bool> Answer => m_answer.Task;

        public void Press(string button)
        {
            int index = Array.IndexOf((string[])Buttons, button);
            if (index < 0)
            {
                throw new ArgumentException("The dialog has no button " + button);
            }
            lock (UserDialogs.OpenDialogs)
            {
                UserDialogs.OpenDialogs.Remove(this);
            }
            m_answer.TrySetResult(index == 0);
        }
    }

    public static class UserDialogs
    {
        /// <summary>The dialogs on screen, the newest last.</summary>
        public static List<OpenDialog> OpenDialogs { get; } = new List<OpenDialog>();

        public static IUserDialogs Instance { get; } = new UserDialogsImpl();

        /// <summary>The dialogs show over the given activity.</summary>
        public static void Init(Android.App.Activity activity)
        {
        }

        internal static Task<bool> Show(OpenDialog dialog)
        {
            lock (OpenDialogs)
            {
                OpenDialogs.Add(dialog);
            }
            return dialog.Answer;
        }

        private class UserDialogsImpl : IUserDialogs
        {
            public Task AlertAsync(AlertConfig config)
            {
                return Show(new OpenDialog(config.Title, config.Message, config.OkText));
            }

            public Task<bool> ConfirmAsync(ConfirmConfig config)
            {
                return Show(new OpenDialog(config.Title, config.Message, config.OkText, config.CancelText));
            }
        }
    }
}
