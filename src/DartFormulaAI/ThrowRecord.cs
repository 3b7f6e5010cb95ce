/*
 * Stores a throw string with an Ok flag; DisplayTh appends "#" to the string when Ok is false.
 */
namespace DartFormulaAI;

public record ThrowRecord
{
    public string Th { get; set; }

    public bool Ok { get; set; } = true;

    public ThrowRecord(string th, bool ok = true)
    {
        Th = th;
        Ok = ok;
    }

    public string DisplayTh => Ok ? Th : Th + "#";
}
