/*
 * A chapter's two emblem sprite layers and its emblem guide object.
 */
using UnityEngine;

namespace Hexagon
{
    public class Chapter : ScriptableObject
    {
        public Sprite EmblemLayer1;
        public Sprite EmblemLayer2;
        public GameObject EmblemGuide;
    }
}
