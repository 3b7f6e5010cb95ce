/*
 * Positional record carrying Sum, Avg3, Multiplier, BaseValue and double, triple and bull flags.
 */
namespace DartFormulaAI;

public record ThrowScoreResult(int Sum, int Avg3, bool IsDouble, bool IsTriple, bool IsBull, int Multiplier, int BaseValue);
