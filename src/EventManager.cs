/*
 * Central event hub. Each family of events has an enum naming its members, and one Invoke method
 * maps that enum to the matching C# event and raises it, doing nothing when nobody has subscribed.
 * Subscribers reach it through MonoSingleton<EventManager>.Instance, so a handler attached in
 * Start hears only events raised after that Start has run. A static point's begin-collecting goes
 * to its own event.
 */
using System;

namespace Hexagon
{
    public enum TileEventType
    {
        StartRotate, UpdateRotate, StopRotate
    }

    public enum PointEventType
    {
        Begin_Collecting, End_Collecting, End_Creating
    }

    public enum LineEventType
    {
        Created, Destroyed
    }

    public enum LevelEventType
    {
        Start_Destroying_Level, Start_Playing, Stop_Playing, Start_Removing_Lines, Stop_Removing_Lines, Stop_Collecting_Points
    }

    public enum ScoreEventType
    {
        Score_Added
    }

    /// <summary>
    /// The game's events, raised through the Invoke method of their family.
    /// </summary>
    public class EventManager : BaseManager<EventManager>
    {
        public event Action<Tile, float> OnTile_StartRotate;
        public event Action<Tile, float> OnTile_UpdateRotate;
        public event Action<Tile, float> OnTile_StopRotate;

        public event Action<Point> OnPoint_Begin_Collecting;
        public event Action<Point> OnPoint_End_Collecting;
        public event Action<Point> OnPoint_End_Creating;
        public event Action<StaticPoint> OnStaticPoint_Begin_Collecting;

        public event Action<Line> OnLine_Created;
        public event Action<Line> OnLine_Destroyed;

        public event Action OnLevel_Start_Destroying_Level;
        public event Action OnLevel_Start_Playing;
        public event Action OnLevel_Stop_Playing;
        public event Action OnLevel_Start_Removing_Lines;
        public event Action OnLevel_Stop_Removing_Lines;
        public event Action OnLevel_Stop_Collecting_Points;

        public event Action<int> OnScore_Added;

        public void InvokeTileEvent(TileEventType type, Tile tile, float amount)
        {
            // The default arm catches StopRotate, so any value other than the two named ones
            // raises OnTile_StopRotate.
            Action<Tile, float> handler = type switch
            {
                TileEventType.StartRotate => OnTile_StartRotate,
                TileEventType.UpdateRotate => OnTile_UpdateRotate,
                _ => OnTile_StopRotate
            };
            handler?.Invoke(tile, amount);
        }

        /// <summary>
        /// A StaticPoint's Begin_Collecting raises OnStaticPoint_Begin_Collecting instead.
        /// </summary>
        public void InvokePointEvent(PointEventType type, Point point)
        {
            // Only Begin_Collecting is split off. A static point's End_Collecting and End_Creating
            // still raise the Point events.
            if (type == PointEventType.Begin_Collecting && point is StaticPoint staticPoint)
            {
                OnStaticPoint_Begin_Collecting?.Invoke(staticPoint);
                return;
            }

            Action<Point> handler = type switch
            {
                PointEventType.Begin_Collecting => OnPoint_Begin_Collecting,
                PointEventType.End_Collecting => OnPoint_End_Collecting,
                _ => OnPoint_End_Creating
            };
            handler?.Invoke(point);
        }

        public void InvokeLineEvent(LineEventType type, Line line)
        {
            // Any value other than Created raises OnLine_Destroyed.
            Action<Line> handler = type == LineEventType.Created ? OnLine_Created : OnLine_Destroyed;
            handler?.Invoke(line);
        }

        public void InvokeLevelEvent(LevelEventType type)
        {
            // The default arm stands for Stop_Collecting_Points.
            Action handler = type switch
            {
                LevelEventType.Start_Destroying_Level => OnLevel_Start_Destroying_Level,
                LevelEventType.Start_Playing => OnLevel_Start_Playing,
                LevelEventType.Stop_Playing => OnLevel_Stop_Playing,
                LevelEventType.Start_Removing_Lines => OnLevel_Start_Removing_Lines,
                LevelEventType.Stop_Removing_Lines => OnLevel_Stop_Removing_Lines,
                _ => OnLevel_Stop_Collecting_Points
            };
            handler?.Invoke();
        }

        public void InvokeScoreEvent(ScoreEventType type, int amount)
        {
            // Score_Added is the only score event, so every call raises OnScore_Added with the
            // amount.
            OnScore_Added?.Invoke(amount);
        }
    }
}
