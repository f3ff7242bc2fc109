/*
 * Checks default and saved settings, the order in which the priority queue hands out items, and
 * how the math helpers snap vectors and boxes to a grid step.
 */
using System.IO;
using Cyvidor.Elvalin.Core;
using Elvalin.Veltanex.Core;
using Xunit;

public class CoreTests
{
    [Fact]
    public void SettingsAreWrittenAndReadBack()
    {
        string file = Path.GetTempFileName();
        // A file that does not exist yields the defaults checked below, while the empty file made
        // by GetTempFileName is later overwritten by Save.
        Settings settings = Settings.Load(file + ".missing");
        Assert.Equal(800, settings.Width);
        Assert.Equal(600, settings.Height);
        Assert.False(settings.IsFullScreen);

        settings.Width = 1280;
        settings.Height = 1024;
        settings.IsFullScreen = true;
        settings.Save(file);
        Settings read = Settings.Load(file);
        Assert.Equal(1280, read.Width);
        Assert.Equal(1024, read.Height);
        Assert.True(read.IsFullScreen);
        File.Delete(file);
    }

    [Fact]
    public void QueueHandsOutTheLowestPriorityFirst()
    {
        var queue = new PriorityQueue<int, float>();
        // Element i gets priorities[i], so elements 1, 5 and 3 (priorities 1, 2 and 3) come out
        // first; the 0.5 entry then goes ahead of the remaining 5, 7 and 9, leaving three.
        float[] priorities = { 5f, 1f, 9f, 3f, 7f, 2f };
        for (int i = 0; i < priorities.Length; i++)
            queue.Enqueue(i, priorities[i]);
        Assert.Equal(1, queue.Dequeue().Value);
        Assert.Equal(5, queue.Dequeue().Value);
        Assert.Equal(3, queue.Dequeue().Value);
        queue.Enqueue(10, 0.5f);
        Assert.Equal(10, queue.Dequeue().Value);
        Assert.Equal(3, queue.Count);
        queue.Clear();
        Assert.Equal(0, queue.Count);
    }

    [Fact]
    public void DiscreteValuesRoundDownAndBoxesOutward()
    {
        // Each component is floored to a multiple of 64: -65 gives -128, 10 gives 0 and 127 gives
        // 64.
        Assert.Equal(new Microsoft.Xna.Framework.Vector3(-128, 0, 64),
            MathUtils.GetDiscreteVector3(new Microsoft.Xna.Framework.Vector3(-65, 10, 127), 64));
        // The minimum floors and the maximum rounds up to multiples of 1024: -3000 becomes -3072,
        // -100 becomes -1024, and 200 becomes 1024.
        var box = MathUtils.GetDiscreteBox(new Microsoft.Xna.Framework.BoundingBox(
            new Microsoft.Xna.Framework.Vector3(-3000, -100, -3000), new Microsoft.Xna.Framework.Vector3(3000, 200, 3000)), 1024);
        Assert.Equal(new Microsoft.Xna.Framework.Vector3(-3072, -1024, -3072), box.Min);
        Assert.Equal(new Microsoft.Xna.Framework.Vector3(3072, 1024, 3072), box.Max);
        // Sides 5, 5 and 6 give area 12, so the expected 4 is the height over the side of 6,
        // compared to 3 decimal places.
        Assert.Equal(4f, MathUtils.TriangleHeight(new Microsoft.Xna.Framework.Vector3(5, 5, 6)), 3);
    }
}
