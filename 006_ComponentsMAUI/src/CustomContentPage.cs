/*
 * Tears down a page's visual tree when the page is destroyed, unless its view model asks to skip
 * once. OnDestroy decides whether to skip and, if not, queues Clean on the main thread with the
 * page as root. Clean walks the tree depth-first, children before parents, clearing binding
 * contexts, parent links, content, logical children, handlers and resources so detached objects
 * stop referencing each other.
 */
using Components.MAUI.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Components.MAUI
{

    public class CustomContentPage : ContentPage, IOnDestroyAwarePage
    {
        #region Attributes

        /// <summary>
        /// Null until the first OnDestroy reads it from the view model; after a skip it becomes
        /// false, so the view model is not asked again and every later call cleans.
        /// </summary>
        private bool? _skipOnDestroy;

        #endregion

        public virtual void OnDestroy()
        {
            // Evitar codificar nomes i usar interfícies o base classes, pes cada app tindra la sevas propies. 
            _skipOnDestroy ??= (BindingContext as ISkipOnDestroyViewModel)?.SkipOnDestroy ?? false;
            if (_skipOnDestroy == true)
            {
                _skipOnDestroy = false;
                return;
            }

            // Posted to the main thread because it changes UI elements; isRoot true keeps the
            // page's own Parent link.
            MainThread.BeginInvokeOnMainThread(() => Clean(this, true));
        }

        protected void Clean([NotNull] IVisualTreeElement? vte, bool isRoot = false)
        {
            // Children are cleaned before this element drops its content, so each subtree is still
            // reachable when visited.
            foreach (var child in vte.GetVisualChildren())
            {
                try
                {
                    // A failure in one child is swallowed so its siblings and this element are
                    // still cleaned.
                    Clean(child);
                }
                catch (Exception)
                {
                }
            }

            if (vte is VisualElement ve)
            {
                ve.BindingContext = null;

                if (!isRoot)
                {
                    ve.Parent = null;
                }

                // Missing dealing with virtual scrolling 
                // Leads to a spectacular memory leak...
                if (vte is ItemsView iv)
                {
                    iv.ItemsSource = null;
                }
                else if (vte is ContentView cv)
                {
                    cv.Content = null;
                }
                else if (vte is Border b)
                {
                    b.Content = null;
                }
                else if (vte is ContentPage cp)
                {
                    cp.Content = null;
                }
                else if (vte is ScrollView sv)
                {
                    sv.Content = null;
                }

                // Remove logical children
                ve.ClearLogicalChildren();

                // Clear the handler associated to the current control
                if (ve.Handler != null)
                {
                    if (ve.Handler is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }

                // Clear resources that might have been attached to the current control
                ve.Resources = null;
            }
            else if (vte is Element element)
            {
                element.BindingContext = null;

                if (!isRoot)
                {
                    element.Parent = null;
                }

                element.ClearLogicalChildren();

                if (element.Handler != null)
                {
                    if (element.Handler is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
            }

            // Runs after either branch, so the element is disposed only after its links and
            // handler are cleared.
            if (vte is IDisposable disposable2)
            {
                disposable2.Dispose();
            }
        }

    }
}
