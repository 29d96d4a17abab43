/*
 * A chain of points built from pairs. AddConnection records a pair, lists each new point and
 * points it back at this line. Merge copies another line's pairs in. isValid rechecks every pair
 * against LineManager's rule and the physics layer. Drawing uses a Vectrosity VectorLine made on
 * first draw and removed by Collect or Destroy. Creating a Line raises Created, and Destroy raises
 * Destroyed after releasing its points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;

namespace Hexagon
{
    /// <summary>
    /// Points joined in pairs. A line of three or more points can be collected.
    /// </summary>
    public class Line
    {
        public List<Point> points = new List<Point>();
        /// <summary>
        /// Each entry is a two-point array; the order within a pair does not matter to
        /// HasConnection.
        /// </summary>
        public List<Point[]> connections = new List<Point[]>();

        private bool _markedForCollection = false;
        private VectorLine _vectorLine;

        public Line()
        {
            MonoSingleton<EventManager>.Instance.InvokeLineEvent(LineEventType.Created, this);
        }

        public bool markedForCollection
        {
            get
            {
                return _markedForCollection;
            }
        }

        public bool IsCollectable
        {
            get
            {
                return points.Count >= 3;
            }
        }

        public bool HasConnection(Point point1, Point point2)
        {
            // Both orders are checked, so (A, B) and (B, A) count as the same pair.
            return connections.Exists(pair => (pair[0] == point1 && pair[1] == point2) || (pair[0] == point2 && pair[1] == point1));
        }

        /// <summary>
        /// Returns false when the pair is already in the line. With draw, the line is drawn again at once.
        /// </summary>
        public bool AddConnection(Point point1, Point point2, bool draw)
        {
            if (HasConnection(point1, point2))
            {
                return false;
            }

            connections.Add(new Point[] { point1, point2 });
            foreach (Point point in new Point[] { point1, point2 })
            {
                // A point that is in several pairs is listed once. For example, the pairs A–B and
                // B–C give three points, so the line is collectable.
                if (points.IndexOf(point) == -1)
                {
                    points.Add(point);
                }
                // The last line to add a point owns it; this is how Merge moves the other line's
                // points over.
                point.line = this;
            }

            if (draw)
            {
                DrawLine();
            }
            return true;
        }

        /// <summary>
        /// Every pair can still connect, and its second point is still within grid radius of the first.
        /// </summary>
        public bool isValid()
        {
            LineManager lineManager = MonoSingleton<LineManager>.Instance;
            float radius = MonoSingleton<LevelManager>.Instance.grid.radius;
            // A line with no pairs is valid, since All over nothing is true.
            return connections.All(pair => lineManager.canPointsConnect(pair[0], pair[1])
                && Physics2D.OverlapCircleAll(pair[0].transform.position, radius, LayerMask.GetMask("Points")).Any(collider => collider.GetComponent<Point>() == pair[1]));
        }

        public void Merge(Line line)
        {
            // Pairs already present are skipped by AddConnection. Nothing is drawn here, so call
            // DrawLine afterwards.
            line.connections.ForEach(pair => AddConnection(pair[0], pair[1], false));
        }

        public void DrawLine()
        {
            if (_vectorLine == null)
            {
                // Discrete type: each consecutive two entries in points3 form a separate segment,
                // 8 pixels wide.
                _vectorLine = new VectorLine("Line", new List<Vector3>(), 8f, LineType.Discrete);
            }
            // Positions are read at draw time, so the line must be redrawn after its points move,
            // for example after a tile turn.
            _vectorLine.points3 = connections.SelectMany(pair => new Vector3[] { pair[0].transform.position, pair[1].transform.position }).ToList();
            _vectorLine.Draw();
        }

        public void MarkForCollection()
        {
            _markedForCollection = true;
        }

        public void Collect()
        {
            RemoveDrawing();
        }

        public void Destroy()
        {
            RemoveDrawing();
            points.ForEach(point =>
            {
                // Only points still owned by this line are cleared; a point that was merged into
                // another line keeps that line.
                if (point.line == this)
                {
                    point.line = null;
                }
            });
            MonoSingleton<EventManager>.Instance.InvokeLineEvent(LineEventType.Destroyed, this);
        }

        private void RemoveDrawing()
        {
            if (_vectorLine != null)
            {
                // Vectrosity's Destroy(ref) also nulls the field, so a later DrawLine builds a new
                // VectorLine.
                VectorLine.Destroy(ref _vectorLine);
            }
        }
    }
}
