using System;

namespace DartFormulaAI
{
    //this class is only used when training
    public static class PlayerTraining
    {
        // Call this after each game to simulate progression
        public static void PlayGame(ref Player.Simulator sim, int gameNumber, bool isImportantMatch)
        {
            // Each game shrinks spread and bias by 2% times temp, where temp =
            // 1/(1+0.05*gameNumber); at game 20 temp is 0.5, so the shrink is 1%.
            double improvementRate = 0.02; // train per simulated game

            // You can tune effect of gameNumber:
            double temp = 1.0 / (1.0 + gameNumber * 0.05); // slows down progress with more games

            // --- Training progression ---

            // Gradually reduce spread (better accuracy)
            sim.stdDevMm = Math.Max(1.0, sim.stdDevMm * (1.0 - improvementRate * temp));

            // Reduce radial and angular biases
            sim.biasRadiusMm = Math.Max(0, sim.biasRadiusMm * (1.0 - improvementRate * temp));
            // Angle bias may be negative, so it is scaled without a floor.
            sim.biasAngleDeg *= (1.0 - improvementRate * temp);

            // Slight gradual increase in simulation accuracy (10-point scale)
            sim.SimulationAccuracy = Math.Min(10, sim.SimulationAccuracy + 0.5 * temp);

            // --- Randomness for new practice sessions ---
            // Introduce small variation for simulated "sessions"
            double randomVariation = (sim.rnd.NextDouble() - 0.5) * 0.2; // ±10%
            sim.stdDevMm *= (1.0 + randomVariation);
            sim.biasRadiusMm *= (1.0 + randomVariation);

            // --- Important match adjustment ---
            if (isImportantMatch)
            {
                // An important match narrows spread and radius bias by 15% and adds one accuracy
                // point, capped at 10.
                double pressurePenalty = 0.15;
                sim.stdDevMm *= (1.0 - pressurePenalty);
                sim.biasRadiusMm *= (1.0 - pressurePenalty);
                sim.SimulationAccuracy = Math.Min(10, sim.SimulationAccuracy + 1);
            }

            // sim structure can now be used for generating throws
        }


    }
}
