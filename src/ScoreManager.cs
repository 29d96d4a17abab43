/*
 * Tracks the level score and the score of the current move, and shows floating score numbers and
 * messages animated with LeanTween on pooled effect objects. Subscriptions are layered: each level
 * start hooks the removing-lines events, each Start_Removing_Lines hooks the point-collecting
 * events and resets the move score, and Stop_Removing_Lines unhooks them again and shows a random
 * message sprite if the move scored over 500. Every score number goes through ShowScore, which
 * also raises Score_Added. ShowMessage plays either a short text animation or, for a level
 * completed with EndInsideTile, a longer emblem sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hexagon
{
    public class ScoreManager : BaseManager<ScoreManager>
    {
        /// <summary>
        /// Running total for the level; nothing here resets it.
        /// </summary>
        int _levelScore = 0;
        /// <summary>
        /// Sum credited since the latest Start_Removing_Lines; AddScore does not add to it.
        /// </summary>
        int _thisMoveScore;

        /// <summary>
        /// Lets only one message sprite show at a time; cleared when its fade-out completes.
        /// </summary>
        private bool _randomMessageIsShowing = false;

        public Sprite[] MessageSprites;

        public bool randomMessageIsShowing
        {
            get
            {
                return _randomMessageIsShowing;
            }
        }

        void Start()
        {
            eventManager.OnLevel_Start_Playing += EventManager_OnLevel_Start_Playing;
            eventManager.OnLevel_Stop_Playing += EventManager_OnLevel_Stop_Playing;
        }

        /// <summary>
        /// Start_Playing subscribes again each level, so without this unsubscribe the handlers
        /// would stack up and count points more than once.
        /// </summary>
        private void EventManager_OnLevel_Stop_Playing()
        {
            eventManager.OnLevel_Start_Removing_Lines -= EventManager_OnLevel_Start_Removing_Lines;
            eventManager.OnLevel_Stop_Removing_Lines -= EventManager_OnLevel_Stop_Removing_Lines;
        }

        private void EventManager_OnLevel_Start_Playing()
        {
            eventManager.OnLevel_Start_Removing_Lines += EventManager_OnLevel_Start_Removing_Lines;
            eventManager.OnLevel_Stop_Removing_Lines += EventManager_OnLevel_Stop_Removing_Lines;
        }

        private void EventManager_OnLevel_Stop_Removing_Lines()
        {
            eventManager.OnPoint_Begin_Collecting -= EventManager_OnPoint_Begin_Collecting;
            eventManager.OnStaticPoint_Begin_Collecting -= EventManager_OnStaticPoint_Begin_Collecting;

            // The test is strictly greater: a move that collects 21 static points scores 525 and
            // shows a message, while 20 of them score exactly 500 and do not.
            if (_thisMoveScore > 500)
            {
                ShowRandomMessage();
            }
        }

        private void EventManager_OnLevel_Start_Removing_Lines()
        {
            eventManager.OnPoint_Begin_Collecting += EventManager_OnPoint_Begin_Collecting;
            eventManager.OnStaticPoint_Begin_Collecting += EventManager_OnStaticPoint_Begin_Collecting;
            _thisMoveScore = 0;
        }

        private void EventManager_OnStaticPoint_Begin_Collecting(StaticPoint point)
        {
            // Static points are worth a fixed 25, credited at once and shown in white.
            _levelScore += 25;
            _thisMoveScore += 25;
            ShowScore(point.transform.position, 25, ColorUtil.HexToColor("FFFFFF"));
        }

        private void EventManager_OnPoint_Begin_Collecting(Point point)
        {
            // Points whose Score is zero or less are skipped; the rest are credited after their
            // collectDelay.
            if (point.pointData.Score > 0)
            {
                StartCoroutine(WaitForCollect(point));
            }
        }

        IEnumerator WaitForCollect(Point point)
        {
            // The score lands only when the delay ends, and it uses pointData as it is at that
            // time.
            yield return new WaitForSeconds(point.pointData.collectDelay);
            _levelScore += point.pointData.Score;
            _thisMoveScore += point.pointData.Score;
            ShowScore(point.transform.position, point.pointData.Score, point.pointData.GetFillColor());
        }

        /// <summary>
        /// Adds to the level score only, not the move score, and shows the number at position.
        /// </summary>
        public void AddScore(int amount, Vector3 position, Color color)
        {
            _levelScore += amount;
            ShowScore(position, amount, color);
        }

        /// <summary>
        /// Shows one of MessageSprites the way ShowMessage shows plain text, unless one is showing.
        /// </summary>
        public void ShowRandomMessage()
        {
            if (_randomMessageIsShowing)
            {
                return;
            }

            _randomMessageIsShowing = true;
            GameObject messageGO = MonoSingleton<ObjectPoolManager>.Instance.GetPooledGameObject("Prefabs/Effects/MessageSprite");
            Vector3 initialScale = messageGO.transform.localScale;
            // Scale follows the camera's orthographic size relative to 8; e.g. size 12 gives 1.5
            // times the prefab scale.
            Vector3 targetScale = messageGO.transform.localScale * (Camera.main.orthographicSize / 8);

            messageGO.transform.position = new Vector3(0, 0, 0);
            messageGO.transform.localScale = Vector3.zero;
            messageGO.transform.rotation = Camera.main.transform.rotation;
            messageGO.GetComponent<SpriteRenderer>().sprite = MessageSprites[UnityEngine.Random.Range(0, MessageSprites.Length)];

            // Alpha is set to 0 instantly before activation, so the sprite never shows at full
            // opacity. It then fades in over 0.5 s from 0.2 s, scales up over 0.2 s, rises to
            // local y 1.5 over 2.5 s and fades out from 1.4 s.
            LeanTween.alpha(messageGO, 0, 0f);
            messageGO.SetActive(true);
            LeanTween.alpha(messageGO, 1, .5f).setDelay(.2f);
            LeanTween.scale(messageGO, targetScale, .2f).setDelay(.2f);
            LeanTween.moveLocal(messageGO, new Vector3(0, 1.5f, 0), 2.5f).setDelay(.2f).setEase(LeanTweenType.easeOutQuart);
            LeanTween.alpha(messageGO, 0, .5f).setDelay(1.4f).setOnComplete(() => {
                messageGO.SetActive(false);
                // Restores the scale read before the tweens, so the pooled object is reused at its
                // prefab size.
                messageGO.transform.localScale = initialScale;
                _randomMessageIsShowing = false;
            });
        }

        /// <summary>
        /// Only when the level ended completed with EndReason.EndInsideTile does this run the
        /// emblem sequence with particles, guide and sounds; otherwise the text gets a short
        /// animation at the centre.
        /// </summary>
        public void ShowMessage(string msg)
        {
            GameObject textGO = MonoSingleton<ObjectPoolManager>.Instance.GetPooledGameObject("Prefabs/Effects/MessageText");
            Vector3 initialScale = textGO.transform.localScale;
            Vector3 targetScale = textGO.transform.localScale * (Camera.main.orthographicSize / 8);

            textGO.transform.position = new Vector3(0, -5, 0);

            textGO.transform.localScale = Vector3.zero;
            textGO.transform.rotation = Camera.main.transform.rotation;
            textGO.GetComponent<TextMesh>().text = msg;

            LeanTween.alpha(textGO, 0, 0f);

            if (levelManager.levelEndStatus.Completed && levelManager.levelEndStatus.EndReason == EndReason.EndInsideTile)
            {
                GameObject spiritsParticle = MonoSingleton<ObjectPoolManager>.Instance.GetPooledGameObject("Prefabs/Effects/SpiritsParticle");
                var initialScaleParticle = spiritsParticle.transform.localScale;
                spiritsParticle.transform.localScale = spiritsParticle.transform.localScale * (Camera.main.orthographicSize / 8);
                // Places the particles at the horizontal centre of the viewport's bottom edge.
                spiritsParticle.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f,0, Camera.main.transform.position.z*-1-25));
                spiritsParticle.SetActive(true);

                

                audioManager.PlaySFX(audioManager.CollectorTile, .2f);

                GameObject guideEmblem = MonoSingleton<ObjectPoolManager>.Instance.GetPooledGameObject("Prefabs/Effects/GuideEmblem");
                guideEmblem.transform.position = new Vector3(0, 5, 0); 

                var initialGuideEmblemScale = guideEmblem.transform.localScale;
                GameObject layer1 = guideEmblem.transform.Find("Layer1").gameObject;
                GameObject layer2 = guideEmblem.transform.Find("Layer2").gameObject;
                GameObject guideHand = guideEmblem.transform.Find("Guide").gameObject;

                layer1.GetComponent<SpriteRenderer>().sprite = levelManager.currentLevelConfig.GetChapter().EmblemLayer1;
                layer2.GetComponent<SpriteRenderer>().sprite = levelManager.currentLevelConfig.GetChapter().EmblemLayer2;

                // A fresh copy of the chapter's guide is made each time, parented under the
                // emblem's Guide child, and destroyed at the end rather than pooled.
                var guidePrefab = Instantiate(levelManager.currentLevelConfig.GetChapter().EmblemGuide);
                guidePrefab.SetActive(false);
                guidePrefab.transform.localScale = Vector3.one;
                guidePrefab.transform.parent = guideHand.transform;

                // Both layers start at 10 times size and shrink to orthographicSize / 8 with
                // easeOutBack, starting at 0.3 s and 0.4 s.
                layer1.transform.localScale = Vector3.one * 10;
                layer2.transform.localScale = Vector3.one * 10;

                LeanTween.alpha(guideEmblem, 0, 0f);
                LeanTween.alpha(guidePrefab, 0, 0f);

                var srList = new List<SpriteRenderer>();
                // Collects every SpriteRenderer in the guide's hierarchy so each one gets its own
                // alpha tweens.
                GetAllComponents(ref srList, guidePrefab.transform);

                srList.ForEach(sr => {
                    // The guide is set to 10 times size only once these zero-length fades
                    // complete.
                    LeanTween.alpha(sr.gameObject, 0, 0f).setOnComplete(() =>
                    {
                        guidePrefab.transform.localScale = Vector3.one * 10;
                    });
                });

                MonoSingleton<GROWManager>.Instance.ShowLoader();

                guideEmblem.SetActive(true);

                LeanTween.alpha(guideEmblem, 1, .5f).setDelay(.3f).setOnComplete(()=>
                {
                    guidePrefab.SetActive(true);
                });

                srList.ForEach(sr => {
                    LeanTween.alpha(sr.gameObject, 1, .5f).setDelay(.8f);
                    LeanTween.alpha(guidePrefab, 1, .5f).setDelay(.8f);
                });

                LeanTween.scale(layer1, Vector3.one * (Camera.main.orthographicSize/8), .5f).setEase(LeanTweenType.easeOutBack).setDelay(.3f);
                audioManager.PlaySFX(audioManager.ShowHideScreen, .3f);
                LeanTween.scale(layer2, Vector3.one * (Camera.main.orthographicSize / 8), .5f).setEase(LeanTweenType.easeOutBack).setDelay(.4f);
                // The text object is activated only when the guide's scale tween completes, about
                // 1.3 s in.
                LeanTween.scale(guidePrefab, Vector3.one * (Camera.main.orthographicSize / 16), .5f).setEase(LeanTweenType.easeOutQuart).setDelay(.8f).setOnComplete(() =>
                {
                    textGO.SetActive(true);
                });
                audioManager.PlaySFX(audioManager.ShowHideScreen, .8f);

                audioManager.PlaySFX(audioManager.LevelGehaald, .6f);
                LeanTween.alpha(textGO, 1, .5f).setDelay(.8f);
                LeanTween.scale(textGO, targetScale, .2f).setDelay(.8f);
                LeanTween.moveLocal(textGO, new Vector3(0, -2, 0), 2.5f).setDelay(.8f).setEase(LeanTweenType.easeOutQuart);
                // When the text fade ends at about 2.5 s, every pooled object is deactivated and
                // given back its original scale, and the guide copy is destroyed.
                LeanTween.alpha(textGO, 0, .5f).setDelay(2f).setOnComplete(() =>
                {
                    textGO.SetActive(false);
                    textGO.transform.localScale = initialScale;
                    spiritsParticle.SetActive(false);
                    spiritsParticle.transform.localScale = initialScaleParticle;

                    guideEmblem.SetActive(false);
                    guideEmblem.transform.localScale = initialGuideEmblemScale;
                    Destroy(guidePrefab);
                });

                LeanTween.alpha(guideEmblem, 0, .5f).setDelay(2);
                srList.ForEach(sr => {
                    LeanTween.alpha(sr.gameObject, 0, .5f).setDelay(2);
                });
            }
            else
            {
                // Plain path: same timing as ShowRandomMessage, with the text starting at the
                // centre and rising to local y 1.5.
                textGO.transform.position = new Vector3(0, 0, 0);
                textGO.SetActive(true);
                audioManager.PlaySFX(audioManager.CollectorTile, .1f);
                LeanTween.alpha(textGO, 1, .5f).setDelay(.2f);
                LeanTween.scale(textGO, targetScale, .2f).setDelay(.2f);
                LeanTween.moveLocal(textGO, new Vector3(0, 1.5f, 0), 2.5f).setDelay(.2f).setEase(LeanTweenType.easeOutQuart);
                LeanTween.alpha(textGO, 0, .5f).setDelay(1.4f).setOnComplete(() => {
                    textGO.SetActive(false);
                    textGO.transform.localScale = initialScale;
                });
            }
        }

        /// <summary>
        /// Collects T from target and all its descendants depth-first; IndexOf keeps each component
        /// once, which matters because each child is checked here and again inside its own
        /// recursive call.
        /// </summary>
        void GetAllComponents<T>(ref List<T> list, Transform target) where T : Component
        {
            T item = target.GetComponent<T>();
            if (item && list.IndexOf(item) == -1)
            {
                list.Add(item);
            }

            foreach (Transform child in target)
            {
                T childItem = child.GetComponent<T>();
                if (childItem && list.IndexOf(childItem) == -1)
                {
                    list.Add(childItem);
                }

                if (child.childCount > 0)
                {
                    GetAllComponents(ref list, child);
                }
            }
        }

        void ShowScore(Vector3 position, int amount, Color color, float delay = 0)
        {
            // The number appears 2 units closer on z than position, grows from zero to its prefab
            // scale in 0.2 s, rises 2 units over 1 s and fades out from 0.6 s; when the rise ends
            // it is deactivated, rescaled and its tweens are cancelled.
            GameObject textGO = MonoSingleton<ObjectPoolManager>.Instance.GetPooledGameObject("Prefabs/Effects/ScoreText");
            Vector3 initialScale = textGO.transform.localScale;
            textGO.transform.position = position + new Vector3(0, 0, -2);
            textGO.transform.localScale = Vector3.zero;
            textGO.transform.rotation = Camera.main.transform.rotation;
            textGO.GetComponent<TextMesh>().text = amount.ToString();
            textGO.SetActive(true);

            // The same colour with alpha 0, used as the fade-out target.
            Color baseColor = new Color(color.r, color.g, color.b, 0);

            textGO.GetComponent<TextMesh>().color = color;
            LeanTween.color(textGO, color, 0);
            LeanTween.scale(textGO, initialScale, .2f);
            LeanTween.color(textGO, baseColor, .25f).setDelay(.6f);
            LeanTween.moveLocal(textGO, position + new Vector3(0, 2, -2), 1f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() => {
                textGO.SetActive(false);
                textGO.transform.localScale = initialScale;
                LeanTween.cancel(textGO);
            });

            // Raised for every score shown, including those from AddScore.
            eventManager.InvokeScoreEvent(ScoreEventType.Score_Added, amount);
        }
    }
}
