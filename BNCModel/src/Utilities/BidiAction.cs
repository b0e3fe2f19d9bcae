namespace BNCModel.Utilities
{
    /// <summary>
    /// Kind of a bidirectional printer request.
    /// </summary>
    public enum BidiAction
    {
        Get,
        Set,
        SchemaGet,
        SchemaSet
    }
}
