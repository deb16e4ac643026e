/*
 * Each test starts with XDG_DATA_HOME pointed at a new temporary folder, so saved data is never
 * shared. WaitFor steps the game 0.01 s at a time until a condition holds.
 */
using System;
using System.IO;
using Xunit;

// The stand-in's scene is one static world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the game from the example's start, its data kept in a folder of its own.
public abstract class Game
{
    protected Game()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
    }

    // One frame at a time, for at most that many seconds, until it is done.
    protected static bool WaitFor(Func<bool> done, float seconds)
    {
        // Time advances by each frame's deltaTime. done is checked once more on return, so success
        // on the last step still counts.
        for (float time = 0; time < seconds && !done(); time += UnityEngine.Time.deltaTime)
        {
            Program.Run("wait 0.01");
        }
        return done();
    }
}
