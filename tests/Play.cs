using System.Globalization;
using System.Text.RegularExpressions;
using Example;

/// <summary>
/// Starts the example and feeds it commands as its standard input would.
/// </summary>
static class Play
{
    /// <summary>
    /// A new start in the menu, then the commands; returns the last status line.
    /// </summary>
    public static string Run(params string[] commands)
    {
        Host.Start();
        return Then(commands);
    }

    public static string Then(params string[] commands)
    {
        string status = null;
        foreach (var command in commands)
        {
            status = Host.Run(command);
        }
        return status;
    }

    /// <summary>
    /// The game scene after the first level's fades are over (the example's seed gives 2 enemies).
    /// </summary>
    public static string Level() => Run("1", "click Play", "200");

    public static string Field(this string status, string name) => Regex.Match(status, $@"\b{name}=(\S*)").Groups[1].Value;
    public static float Number(this string status, string name, int index = 0) =>
        float.Parse(status.Field(name).Split(',', '/')[index], CultureInfo.InvariantCulture);
}
