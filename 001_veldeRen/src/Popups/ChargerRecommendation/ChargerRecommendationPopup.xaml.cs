/*
 * Code-behind that only builds its markup-declared layout when constructed.
 */
using CommunityToolkit.Maui.Core.Extensions;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.ChargerRecommendation;

[ExcludeFromCodeCoverage]
public partial class ChargerRecommendationPopup
{
    public ChargerRecommendationPopup()
    {
        // Any setup added later must follow this call.
        InitializeComponent();
    }
}
