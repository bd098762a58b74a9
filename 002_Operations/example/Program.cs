using System;
using System.Linq;
using Operations;

/// <summary>
/// The library's caller: loads a batch in nested operations, one of which fails, and reports the
/// statistics. Lines go to the console and to operations.log beside the program.
/// </summary>
public class Program
{
    public static void Main()
    {
        Operation.Settings.AllowReportToConsole = true;
        using (var app = new AppWorkingOperation())
        {
            app.Publish();
            var program = new Program();
            var total = program.Operation(() => program.Load(250), 250);
            app.Info("Loaded {0} items", total);
            try
            {
                program.Operation(program.Save, args: new object[] { "archive" });
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    private int Load(int count) => this.Operation(op => Enumerable.Range(0, count).Count(i => i % 2 == 0) * 2, count);

    private void Save() => throw new InvalidOperationException("disk is full");
}
