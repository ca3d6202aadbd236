namespace Zalvotia.Ics.Gbjl;

/// <summary>
/// The table prefix and schema of the Gbjl tables; a host may change them before the model is built.
/// </summary>
public static class GbjlDbProperties
{
    public static string DbTablePrefix { get; set; } = "";

    public static string? DbSchema { get; set; } = null;
}
