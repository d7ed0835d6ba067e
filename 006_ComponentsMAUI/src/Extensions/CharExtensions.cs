namespace Components.MAUI.Extensions;

/// <summary>
///     Class defines char extension methods.
/// </summary>
internal static class CharExtensions
{
    /// <summary>
    ///     Replace diacritic letters to the non diacritic.
    /// </summary>
    /// <param name="input">Input char.</param>
    /// <returns>
    ///     Polish diacritics:
    ///         ą->a
    ///         ę->e
    ///         ć->c
    ///         ł->l
    ///         ó->o
    ///         ń->n
    ///         ś->s
    ///         ź->z
    ///         ż->z
    ///     Other:
    ///     - input value.
    /// </returns>
    public static char ReplaceDiacritic(this char input)
    {
        // Lowercasing with the configured culture lets uppercase letters match too, e.g. 'Ł' gives
        // 'l'. Unmapped input keeps its original case, e.g. 'A' stays 'A'.
        char lowerChar = char.ToLower(input, Settings.Settings.Culture);

        return lowerChar switch
        {
            'ą' => 'a',
            'ę' => 'e',
            'ć' => 'c',
            'ł' => 'l',
            'ó' => 'o',
            'ń' => 'n',
            'ś' => 's',
            'ź' => 'z',
            'ż' => 'z',
            _ => input
        };
    }
}
