namespace Toy_Blast
{
    /// <summary>Base of the things drawn from the sprite sheets that are not board pieces, such as Xml_Animation.</summary>
    class StaticThing
    {
    }
}
