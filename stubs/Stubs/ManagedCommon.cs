// Stand-ins for the host's managed common library: the business-object base, tracing, commands
// and the command channel to the host (ProxyToQb, which here only traces what it is handed).
using System;
using System.ComponentModel;
using System.Windows.Input;
using StandIns;

namespace ManagedCommon.BusienssObjects
{
    public class BusinessBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace ManagedCommon.Utils.Tracing
{
    public static class TraceMessage
    {
        public static void Error(string message)
        {
            Console.Error.WriteLine("ERROR: " + message);
        }

        public static void Info(string message)
        {
            Console.Error.WriteLine("INFO: " + message);
        }
    }
}

namespace ManagedCommon.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}

namespace ManagedCommon.Utils
{
    using ManagedCommon.Utils.Tracing;

    /// <summary>
    /// The host's command channel. The host is not here: a command is traced as handed to it.
    /// </summary>
    public class ProxyToQb
    {
        public void ExecQBCommand(string command)
        {
            TraceMessage.Info("host command: " + command);
        }

        public void ProcessQBCommand(string command)
        {
            TraceMessage.Info("host command: " + command);
        }

        public string GetMajorVersion()
        {
            return Settings.Get("OLB_HOST_VERSION");
        }

        public bool IsUserPartOfRealm()
        {
            return Settings.IsOn("OLB_PART_OF_REALM");
        }
    }
}
