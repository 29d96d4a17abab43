using System.Collections;
using UnityEngine;

namespace Hexagon
{
    /// <summary>
    /// A tile whose points are its children. A tap turns it 60° about z over six frames; taps are
    /// ignored while it turns or while lines are being removed.
    /// </summary>
    public class Tile : MonoBehaviour
    {
        private bool _isRotating = false;

        private void OnMouseDown()
        {
            if (!_isRotating && !MonoSingleton<LineManager>.Instance.isRemoving)
            {
                StartCoroutine(Rotate());
            }
        }

        IEnumerator Rotate()
        {
            EventManager eventManager = MonoSingleton<EventManager>.Instance;
            _isRotating = true;
            eventManager.InvokeTileEvent(TileEventType.StartRotate, this, 0);
            for (int i = 0; i < 6; i++)
            {
                yield return null;
                transform.Rotate(0, 0, 10);
                eventManager.InvokeTileEvent(TileEventType.UpdateRotate, this, 10);
            }
            _isRotating = false;
            eventManager.InvokeTileEvent(TileEventType.StopRotate, this, 60);
        }
    }
}
