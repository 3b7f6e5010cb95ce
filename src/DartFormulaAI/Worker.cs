/*
 * Runs StringExtensions.CalcABC on a thread-pool task, then raises WorkCompleted with its result
 * list, marshalled onto the UI thread of the control passed to StartWork when needed. Any
 * exception along the way is shown in an error message box.
 */
using System.Linq.Expressions;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows.Forms;
using static DartFormulaAI.Worker;
using System.Data.SQLite;
using System.Threading.Tasks;

namespace DartFormulaAI;

public static class Worker
{
    public static int StartTotal { get; set; } = 501;
    public static event EventHandler<List<(int darts, int artNum, int score, int fillCount)>> WorkCompleted;

    public static void StartWork(Control uiControl)
    {
        // The task is not awaited, so StartWork returns at once and results arrive only through
        // WorkCompleted.
        Task.Run(async () =>
        {
            try
            {
                var lastResults = StringExtensions.CalcABC();
                await Task.Delay(20);
                RaiseWorkCompleted(uiControl, lastResults);
            }
            catch (Exception ex)
            {
                var result = MessageBox.Show($"Error in StartWork: {ex}", "Dart2026", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        });
    }

    /// <summary>
    /// The sender is both the event's sender and the control used to reach the UI thread.
    /// </summary>
    private static void RaiseWorkCompleted(object sender, List<(int darts, int artNum, int score, int fillCount)> results)
    {
        if (WorkCompleted != null)
        {
            var control = sender as Control;
            if (control != null && control.InvokeRequired)
            {
                // Invoke blocks the worker until every handler has finished on the UI thread.
                control.Invoke(new Action(() => WorkCompleted?.Invoke(sender, results)));
            }
            else
            {
                WorkCompleted?.Invoke(sender, results);
            }
        }    
    }
}
