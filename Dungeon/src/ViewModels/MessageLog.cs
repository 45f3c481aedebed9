/*
 * Keeps a queue of pop-up messages where only the oldest is shown and dismissed first. New text is
 * appended at the back. If it repeats the newest message, that entry gets a counter instead of a
 * new entry. Every change bumps Version and refreshes TopMessage, HasMessage and the dismiss
 * command's enabled state.
 */
using Dungeon.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dungeon.ViewModels
{
    public class MessageLog : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public MessageLog()
        {
            Messages = new List<string>();
            Version = 0;
            // The command is enabled only while HasMessage is true, so DismissMessage, which
            // removes index 0, is reached through it only when the list is non-empty.
            DismissCommand = new DelgateCommand(DismissMessage, CanDismissMessage);
        }

        private bool CanDismissMessage()
        {
            return HasMessage;
        }
        
        private List<string> Messages;
        public string TopMessage
        {
            get
            {
                if (!HasMessage)
                    return "";
                return Messages[0];
            }
        }
        public bool HasMessage { get { return Messages.Count != 0; } }
        public DelgateCommand DismissCommand { get; private set; }
        public int Version { get; private set; }

        public void ShowMessageBox(string str)
        {
            Version++;

            // Exact repeat of the newest entry: "Door opens" becomes "Door opens (x2)".
            if (HasMessage && Messages[Messages.Count - 1].Equals(str))
            {
                 Messages[Messages.Count - 1] = str + " (x2)";
            }
            else if (HasMessage && Messages[Messages.Count - 1].StartsWith(str))
            {
                // Example: newest entry "Door opens (x2)" with str "Door opens". The remainder "
                // (x2)" trims to "(x2)", then "2)", then "2". That parses to 2, so the entry
                // becomes "Door opens (x3)". A remainder such as "wide" fails to parse, so the
                // message is added as a new entry.
                string right = Messages[Messages.Count - 1].Substring(str.Length).Trim().TrimStart('(', 'x') ;
                string right2 = right.TrimEnd(')');
                int v = 0;
                if (int.TryParse(right2, out v))
                {
                    Messages[Messages.Count - 1] = string.Format("{0} (x{1})", str, v + 1);
                }
                else
                    Messages.Add(str);
            }
            else
                Messages.Add(str);
            NotifyPropertyChanged("TopMessage");
            NotifyPropertyChanged("HasMessage");
            DismissCommand.RaiseCanExecuteChanged();
        }

        public void DismissMessage()
        {
            Version++;
            Messages.RemoveAt(0);
            NotifyPropertyChanged("TopMessage");
            NotifyPropertyChanged("HasMessage");
            DismissCommand.RaiseCanExecuteChanged();
        }
    }
}
