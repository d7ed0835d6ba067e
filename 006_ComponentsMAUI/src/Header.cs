namespace Components.MAUI;

/// <summary>Heading text of a page or section; screen readers treat it as a heading.</summary>
public class Header : Label
{
    public Header() => SemanticProperties.SetHeadingLevel(this, SemanticHeadingLevel.Level1);
}
