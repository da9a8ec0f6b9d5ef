/*
 * Holds a bindable message, its severity and a visibility flag, each raising a change notice only
 * when its value really changes. SetMessage sets the type before the text; a short-lived message
 * also schedules a background check that clears both about two seconds later. The overload for
 * ApiException builds Danger text from the exception and its inner exception. Visible is never
 * changed by SetMessage.
 */
using System;
using System.Threading.Tasks;
using belvaRix.Contracts;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels
{
    public class MessageBoxViewModel : ViewModelBase
    {
        /// <summary>
        /// True while the latest message asked to be cleared automatically; a later call with
        /// shortLife false stops pending clears.
        /// </summary>
        private bool _shortLife;
        /// <summary>
        /// Earliest time a pending clear may act; each short-lived call pushes it later.
        /// </summary>
        private DateTime _dismissDateTime;
        public MessageBoxViewModel()
        {
        }

        private MessageType _messageType;
        public MessageType MessageType
        {
            get { return _messageType; }
            set
            {
                if (_messageType == value)
                    return;
                _messageType = value;
                OnPropertyChanged();
            }
        }
        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                // Ordinal comparison treats two nulls as equal, so clearing an already empty
                // message raises nothing.
                if (string.Equals(_message, value, StringComparison.Ordinal))
                    return;
                _message = value;
                OnPropertyChanged();
            }
        }
        private bool _visible;
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged();
            }
        }

        public void SetMessage(MessageType messageType, string message, bool shortLife = false)
        {
            _shortLife = shortLife;
            MessageType = messageType;
            Message = message;
            if (!shortLife)
                return;
            // Set 1900 ms ahead, below the 2000 ms delay, so the latest task finds it passed; e.g.
            // calls at t=0 and t=1000 give 2900, so the first task waking at 2000 skips and the
            // second clears at 3000.
            _dismissDateTime = DateTime.Now.AddMilliseconds(1900);
            Task.Factory.StartNew(AutoDestruction);
        }

        private async Task AutoDestruction()
        {
            await Task.Delay(2000);
            if (!_shortLife || _dismissDateTime > DateTime.Now)
                return;
            // Bound properties are reset on the UI thread because the check runs on a background
            // task.
            Device.BeginInvokeOnMainThread(() =>
            {
                Message = null;
                MessageType = MessageType.None;
            });
        }

        public void SetMessage(ApiException ex)
        {
            if (ex == null) 
                return;
            var message = ex.Message;
            // Inner text is added after a space, e.g. "A" and "B" become "A B".
            if (ex.InnerException != null) 
                message += " " + ex.InnerException.Message;
            SetMessage(MessageType.Danger, message);
        }

    }
}
