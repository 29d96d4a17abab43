/*
 * Keeps track of the lines that join connectable points on the grid, rebuilding them as tiles
 * rotate and removing lines that become collectable. Tile rotation events feed UpdateTile, which
 * gathers the points within one grid radius of the tile, breaks up lines that no longer pass
 * isValid through ValidateLines, and regrows lines from those points with the recursive
 * FindConnectedPoints. When a rotation stops, FindAndRemoveConnected marks collectable lines and
 * their points. The RemoveMarkedPoints coroutine then collects them, waits for the point events to
 * empty its pending lists, reconnects the new points and calls FindAndRemoveConnected again,
 * repeating until nothing is marked. The line list itself changes only through the line created
 * and destroyed events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hexagon
{
    public class LineManager : BaseManager<LineManager>
    {
        /// <summary>
        /// Tile last passed to UpdateTile; set back to null when a removal pass ends with no marked
        /// points.
        /// </summary>
        Tile _activeTile;
        /// <summary>
        /// Filled and emptied only by the OnLine_Created and OnLine_Destroyed handlers; the loops
        /// below that destroy lines first copy them into a separate list, so this list is not
        /// walked while it may be changing.
        /// </summary>
        List<Line> _lines = new List<Line>();
        /// <summary>
        /// True from the first FindAndRemoveConnected call until a pass finds no marked points, so
        /// Start_Removing_Lines is raised once for a whole chain of passes.
        /// </summary>
        bool _isRemoving = false;

        /// <summary>
        /// True only while ValidateLines runs; during that time its negation, false, is passed to
        /// Line.AddConnection.
        /// </summary>
        bool _validatingLines = false;

        /// <summary>
        /// Points whose Collect was started by RemoveMarkedPoints; each leaves on its
        /// end-collecting event, and the coroutine waits until this list is empty.
        /// </summary>
        private List<Point> _collectingPoints = new List<Point>();
        /// <summary>
        /// The same points, waiting for their end-creating event, which moves each one into
        /// _createdPoints.
        /// </summary>
        private List<Point> _creatingPoints = new List<Point>();

        /// <summary>
        /// Points that finished creating during the current removal pass; they are reconnected and
        /// the list cleared at the end of RemoveMarkedPoints.
        /// </summary>
        private List<Point> _createdPoints = new List<Point>();

        public Tile activeTile
        {
            get
            {
                return _activeTile;
            }
        }

        public bool isRemoving
        {
            get
            {
                return _isRemoving;
            }
        }

        public bool validatingLines
        {
            get
            {
                return _validatingLines;
            }
        }

        /// <summary>
        /// Subscriptions happen only in play mode, so outside it none of these handlers run.
        /// </summary>
        private void Start()
        {
            if (Application.isPlaying)
            {
                eventManager.OnTile_StartRotate += EventManager_OnTile_StartRotate;
                eventManager.OnTile_UpdateRotate += EventManager_OnTile_UpdateRotate;
                eventManager.OnTile_StopRotate += EventManager_OnTile_StopRotate;

                eventManager.OnPoint_End_Collecting += EventManager_OnPoint_End_Collecting;
                eventManager.OnPoint_End_Creating += EventManager_OnPoint_Created;

                eventManager.OnLine_Created += EventManager_OnLine_Created;
                eventManager.OnLine_Destroyed += EventManager_OnLine_Destroyed;

                eventManager.OnLevel_Start_Destroying_Level += EventManager_OnLevel_Start_Destroying_Level;
            }
        }

        private void EventManager_OnPoint_End_Collecting(Point point)
        {
            // Only points registered by RemoveMarkedPoints count; events from any other point are
            // ignored.
            if (_collectingPoints.IndexOf(point) > -1)
            {
                _collectingPoints.Remove(point);
            }
        }

        private void EventManager_OnPoint_Created(Point point)
        {
            // Moving the point rather than just dropping it keeps it for the reconnection step
            // after every creation has finished.
            if (_creatingPoints.IndexOf(point) > -1)
            {
                _creatingPoints.Remove(point);
                _createdPoints.Add(point);
            }
        }

        /// <summary>
        /// Rebuilds all lines for the current level; does nothing outside play mode.
        /// </summary>
        public void Init()
        {
            if (Application.isPlaying)
            {
                StartCoroutine(InitLines());
            }
        }

        private void EventManager_OnLevel_Start_Destroying_Level()
        {
            // Lines are copied first because destroying one may remove it from _lines through the
            // destroyed event, which would change the list during the ForEach.
            List<Line> linesToRemove = new List<Line>();
            _lines.ForEach(line =>
            {
                linesToRemove.Add(line);
            });

            linesToRemove.ForEach(line =>
            {
                line.Destroy();
            });
        }

        IEnumerator InitLines()
        {
            // Destroys the current lines and waits 0.1 s before clearing _lines, so any entries
            // still listed after the destroy calls are dropped as well.
            EventManager_OnLevel_Start_Destroying_Level();
            yield return new WaitForSeconds(.1f);
            _lines.Clear();
            yield return new WaitForSeconds(.1f);
            // Reconnects every Point in the scene from scratch, then one frame later runs a
            // removal pass so lines already collectable at start are cleared.
            Point[] points = FindObjectsOfType<Point>();
            FindConnectedPoints(points);
            yield return null;
            FindAndRemoveConnected();
        }

        private void EventManager_OnLine_Destroyed(Line line)
        {
            _lines.Remove(line);
        }

        private void EventManager_OnLine_Created(Line line)
        {
            _lines.Add(line);
        }

        private void EventManager_OnTile_StopRotate(Tile tile, float amount)
        {
            // Only the stop event passes remove as true, so lines are collected only after a
            // rotation ends; start and update just rebuild connections.
            UpdateTile(tile, true);
        }

        private void EventManager_OnTile_UpdateRotate(Tile tile, float amount)
        {
            UpdateTile(tile);
        }

        private void EventManager_OnTile_StartRotate(Tile tile, float amount)
        {
            UpdateTile(tile);
        }

        void UpdateTile(Tile tile, bool remove = false)
        {
            // Points within one grid radius of the tile centre are the ones whose neighbours may
            // have changed with the rotation.
            Collider2D[] pointColliders = Physics2D.OverlapCircleAll(tile.transform.position, levelManager.grid.radius, LayerMask.GetMask("Points"));
            _activeTile = tile;

            List<Line> linesToValidate = new List<Line>();
            List<Point> uniquePoints = new List<Point>();
            // Several colliders can belong to the same Point; uniquePoints and linesToValidate
            // keep each point and each line once.
            for (int i = 0; i < pointColliders.Length; i++)
            {
                Point point = pointColliders[i].GetComponent<Point>();
                if (point != null && uniquePoints.IndexOf(point) == -1)
                {
                    uniquePoints.Add(point);
                    if (point.line != null && linesToValidate.IndexOf(point.line) == -1)
                    {
                        linesToValidate.Add(point.line);
                    }
                }
            }

            // Invalid lines are broken up first, so the FindConnectedPoints call after it rebuilds
            // connections from both the freed points and the surrounding ones.
            ValidateLines(linesToValidate.ToArray());
            FindConnectedPoints(uniquePoints.ToArray());

            if (remove)
            {
                FindAndRemoveConnected();
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// For each line that isValid rejects, gathers its points without duplicates, destroys it
        /// and nulls its slot in the passed array, then regrows lines from all gathered points;
        /// lines that pass are left untouched.
        /// </summary>
        public void ValidateLines(Line[] lines)
        {
            _validatingLines = true;
            List<Point> points = new List<Point>();

            for (int i = 0; i < lines.Length; i++)
            {
                if (!lines[i].isValid())
                {
                    lines[i].points.ForEach(obj =>
                    {
                        if (points.IndexOf(obj) == -1)
                        {
                            points.Add(obj);
                        }
                    });
                    lines[i].Destroy();
                    lines[i] = null;
                }
            }

            FindConnectedPoints(points.ToArray());
            _validatingLines = false;
        }

        /// <summary>
        /// Two distinct points connect when both have point data and their category masks or their
        /// type masks share at least one bit; e.g. masks 0b0110 and 0b0100 share a bit and connect,
        /// while 0b0010 and 0b0100 do not.
        /// </summary>
        public bool canPointsConnect(Point point1, Point point2)
        {
            return point1.pointData != null && point2.pointData != null
                && point1 != point2
                && ((point1.pointData.GetCategoryConnectionMask() & point2.pointData.GetCategoryConnectionMask()) != 0
                    || (point1.pointData.GetTypeConnectionMask() & point2.pointData.GetTypeConnectionMask()) != 0);
        }

        /// <summary>
        /// Each point starts from its existing line, or none, and grows it; in play mode the line
        /// is redrawn if it ends up with at least one connection. Points without point data are
        /// skipped.
        /// </summary>
        public void FindConnectedPoints(Point[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                Point point = points[i];
                if (point.pointData != null)
                {
                    Line line = null;
                    if (point.line != null)
                    {
                        line = point.line;
                    }

                    FindConnectedPoints(point, ref line);

                    if (Application.isPlaying)
                    {
                        if (line != null && line.connections.Count > 0)
                        {
                            line.DrawLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first flood through neighbours within one grid radius. When a connectable
        /// neighbour belongs to another line, that line is adopted if there is none yet, or merged
        /// into the current one and destroyed; a new Line is made only if still none exists.
        /// Recursion goes on only from neighbours whose connection was newly added, and
        /// HasConnection stops it from going round cycles.
        /// </summary>
        void FindConnectedPoints(Point point, ref Line line)
        {
            if (point.pointData != null)
            {
                Collider2D[] pointColliders = Physics2D.OverlapCircleAll(point.gameObject.transform.position, levelManager.grid.radius, LayerMask.GetMask("Points"));

                for (int i = 0; i < pointColliders.Length; i++)
                {
                    Point otherPoint = pointColliders[i].GetComponent<Point>();

                    // The overlap also returns the point itself, which canPointsConnect rejects
                    // because the two must differ.
                    if (canPointsConnect(point, otherPoint))
                    {
                        if (otherPoint.line != null && otherPoint.line != line)
                        {
                            if (line == null)
                            {
                                line = otherPoint.line;
                            }
                            else
                            {
                                var otherLine = otherPoint.line;
                                line.Merge(otherLine);
                                otherLine.Destroy();
                            }
                        }

                        if (line == null)
                        {
                            line = new Line();
                        }

                        if (!line.HasConnection(point, otherPoint))
                        {
                            // AddConnection's result decides whether the flood continues from
                            // otherPoint; its third argument is false while ValidateLines is
                            // running.
                            if (line.AddConnection(point, otherPoint, !_validatingLines))
                            {
                                FindConnectedPoints(otherPoint, ref line);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// One removal pass: marks every collectable line and its points, then either starts
        /// RemoveMarkedPoints, which calls back here when it is done, or ends the chain by raising
        /// Stop_Removing_Lines and clearing the active tile.
        /// </summary>
        public void FindAndRemoveConnected()
        {
            if (!_isRemoving)
            {
                eventManager.InvokeLevelEvent(LevelEventType.Start_Removing_Lines);
            }

            _isRemoving = true;
            bool doRemove = false;
            for (int i = 0; i < _lines.Count; i++)
            {
                if (_lines[i].IsCollectable)
                {
                    _lines[i].MarkForCollection();
                    _lines[i].points.ForEach(p =>
                    {
                        p.MarkForCollection();
                    });
                }
            }

            // Detection goes by the scene tag "RemovingPoint", not by the lines marked above, so
            // any object carrying that tag starts the coroutine.
            GameObject[] markedPoints = GameObject.FindGameObjectsWithTag("RemovingPoint");

            if (markedPoints.Length > 0)
            {
                doRemove = true;
            }

            if (doRemove)
            {
                StartCoroutine(RemoveMarkedPoints());
            }
            else
            {
                _isRemoving = false;
                eventManager.InvokeLevelEvent(LevelEventType.Stop_Removing_Lines);
                _activeTile = null;
            }
        }

        /// <summary>
        /// Plays the collect sound unless a level is being built, then calls Collect on every
        /// marked line before any of them is destroyed.
        /// </summary>
        void DestroyMarkedLines()
        {
            if (!levelManager.isCreatingLevel)
            {
                audioManager.PlaySFX(audioManager.LineCollect, 0);
            }

            List<Line> linesToRemove = new List<Line>();

            for (int i = 0; i < _lines.Count; i++)
            {
                if (_lines[i].markedForCollection)
                {
                    _lines[i].Collect();
                    linesToRemove.Add(_lines[i]);
                }
            }


            linesToRemove.ForEach(line =>
            {
                line.Destroy();
            });

        }

        /// <summary>
        /// Steps are spread over frames: marked lines are collected first, points a frame later,
        /// then lines again. It waits for every collecting point to report its end, raises
        /// Stop_Collecting_Points, waits for every point to report it was created, reconnects
        /// those, pauses 0.2 s unless a level is being built, and starts the next pass. A point
        /// that never raises its events keeps the coroutine waiting.
        /// </summary>
        IEnumerator RemoveMarkedPoints()
        {
            yield return null;
            DestroyMarkedLines();
            yield return null;

            GameObject[] points = GameObject.FindGameObjectsWithTag("RemovingPoint");

            for (int i = 0; i < points.Length; i++)
            {
                Point p = points[i].GetComponent<Point>();
                // Registered before Collect is called, so an end event raised right away still
                // finds the point in both lists.
                _collectingPoints.Add(p);
                _creatingPoints.Add(p);
                p.Collect();
            }
            yield return null;
            DestroyMarkedLines();

            while (_collectingPoints.Count > 0)
            {
                yield return null;
            }

            yield return null;
            eventManager.InvokeLevelEvent(LevelEventType.Stop_Collecting_Points);
            while (_creatingPoints.Count > 0)
            {
                yield return null;
            }

            yield return null;
            // Only points that finished creating in this pass are reconnected; the list is then
            // emptied for the next pass.
            FindConnectedPoints(_createdPoints.ToArray());
            _createdPoints.Clear();
            if (!levelManager.isCreatingLevel)
            {
                yield return new WaitForSeconds(.2f);
            }
            FindAndRemoveConnected();
        }
    }
}
