namespace Cyvidor.Elvalin.LandscapeClasses
    {
    // Level of detail of the landscape: Low takes every fourth cell, Medium every second, High every cell.
    public enum LOD
        {
        Low,
        Medium,
        High
        }
    }
