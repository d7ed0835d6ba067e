using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;
using veldeRen.Domain.Models.Backend.SENT;

namespace veldeRen.Model.Sent
{
    /// <summary>
    /// A SENT application in a list the driver selects from; IsSelected notifies so the card
    /// border follows the selection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SelectableSentModel : BindableBase
    {
        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public SentModel SentModel { get; set; }
    }
}
