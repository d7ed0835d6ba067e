// Stand-in for Sharpnado.Tabs.ILazyView: a view whose content is loaded on demand.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Sharpnado.Tabs
{
    public interface ILazyView : IDisposable
    {
        View? Content { get; set; }
        Color AccentColor { get; }
        bool IsLazyLoaded { get; }
        void LoadView();
    }
}
