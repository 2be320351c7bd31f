// Stand-in for Prism, which the NuGet registry here does not serve: only the members this project calls.
using System;
using System.Windows;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters
    {
        bool TryGetValue<T>(string key, out T value);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult(IDialogParameters parameters = null)
        {
            Parameters = parameters ?? new DialogParameters();
        }

        public IDialogParameters Parameters { get; }
    }

    /// <summary>
    /// Implemented by a dialog's view model: raising RequestClose closes the dialog with that result.
    /// </summary>
    public interface IDialogAware
    {
        event Action<IDialogResult> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    /// <summary>
    /// Shows a registered dialog view in a modal window.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly IContainerProvider _containerProvider;

        public DialogService(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
        }

        /// <summary>
        /// Shows the view registered under name until its view model raises RequestClose, then hands that result
        /// to the callback, or a result with empty parameters when the window was closed.
        /// </summary>
        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            FrameworkElement view = _containerProvider.ResolveView(name);
            Window window = new Window
            {
                Content = view,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Owner = Application.Current?.MainWindow
            };
            IDialogResult dialogResult = new DialogResult();
            void Close(IDialogResult result)
            {
                dialogResult = result;
                window.Close();
            }
            IDialogAware dialogAware = (IDialogAware)view.DataContext;
            dialogAware.RequestClose += Close;
            window.ShowDialog();
            dialogAware.RequestClose -= Close;
            callback?.Invoke(dialogResult);
        }
    }
}
