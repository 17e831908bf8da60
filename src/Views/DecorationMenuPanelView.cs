/*
 * Bottom panel listing one row per user decoration type, sorted by a fixed type order, plus a
 * label telling when the travelling salesman arrives. The first Init builds the rows; later Inits
 * only resubscribe them, since Close clears their subscriptions along with the panel's own watch
 * on the trader's remaining time. OnWorldMapChanged destroys all rows and resets _inited, so the
 * next Init rebuilds them for the new map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melsatra;
using IXNETEC.Business;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views
{
    public class DecorationMenuPanelView : BaseBottomPanelView
    {
        public UnityEngine.UI.LayoutGroup DecorationElementGrid;
        public GameObject DecorationElementPrefab;
        public Text DecorationTraderRemainTimeText;

        public List<DecorationElementView> List = new List<DecorationElementView>();

        private bool _inited;
        private UserDecorationTrader _udt;
        private IDisposable _disUdt;

        /// <summary>
        /// Fixed sort key for rows, from Computer at 1 to Background at 13. Any unlisted type
        /// returns 0 and so sorts before Computer. OrderBy is stable, so rows with equal keys keep
        /// UserService's order.
        /// </summary>
        private int GetDecorationTypeOrder(string decorationType)
        {
            switch(decorationType)
            {
                case "Computer":
                    {
                        return 1;
                    }
                case "Desk":
                    {
                        return 2;
                    }
                case "Chair":
                    {
                        return 3;
                    }
                case "Boss Spot":
                    {
                        return 4;
                    }
                case "Boss Fail Spot":
                    {
                        return 5;
                    }
                case "Fortune Spot":
                    {
                        return 6;
                    }
                case "Entertainment":
                    {
                        return 7;
                    }
                case "Decoration Piece":
                    {
                        return 8;
                    }
                case "Wall Piece":
                    {
                        return 9;
                    }
                case "Office Piece":
                    {
                        return 10;
                    }
                case "Office Companion":
                    {
                        return 11;
                    }
                case "Mat":
                    {
                        return 12;
                    }
                case "Background":
                    {
                        return 13;
                    }
                    default:
                    {
                        return 0;
                    }
            }
        }

        public void Init()
        {
            if (!_inited)
            {
                _inited = true;

                // Each row is created and parented to the grid inside Select, so the grid order
                // follows the sorted order.
                List = UserService.GetUserDecorationTypeList().OrderBy((x) => GetDecorationTypeOrder(x.DecorationType)).Select(x => CreateElementView(x)).ToList();
            }
            else
            {
                // The rows already exist but Close cleared their subscriptions, so they subscribe
                // again.
                foreach (DecorationElementView view in List)
                {
                    view.Resubscribe();
                }
            }

            // The trader subscription is made on every Init and kept in _disUdt so Close can
            // remove it. The label is drawn once right away.
            _udt = UserService.GetUserDecorationTrader();
            _disUdt = PropertyWeakSubscription.Subscribe<UserDecorationTrader, int>(_udt, () => _udt.ActionRemainTime, OnActionRemainTimeChanged);
            AddDisposable(_disUdt);
            OnActionRemainTimeChanged();

            // Scrolls back to the top by resetting the y of the first VerticalLayoutGroup found
            // under this panel.
            RectTransform rt = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 0);

            UpdateTranslateText();
        }

        public void OnWorldMapChanged()
        {
            if (List==null)
            {
                return;
            }

            for (int i = 0; i < List.Count; i++)
            {
                List[i].ClearDisposables();
                // Unparenting takes the row out of the grid at once, since Destroy only removes
                // the object at the end of the frame.
                List[i].gameObject.transform.SetParent(null);

                Destroy(List[i].gameObject);
            }
            List.Clear();

            _inited = false;
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            OnActionRemainTimeChanged();

            int count = List.Count;
            for (int i = 0; i < count; i++)
            {
                List[i].UpdateTranslateText();
            }
        }

        public DecorationElementView CreateElementView(UserDecorationType userDecorationType)
        {
            GameObject decorationElement = Instantiate(DecorationElementPrefab);
            decorationElement.transform.SetParent(DecorationElementGrid.transform);
            // Reset after parenting, because SetParent keeps the world scale by default, which can
            // leave a different local scale under the grid.
            decorationElement.transform.localScale = Vector3.one;

            DecorationElementView decorationElementView = decorationElement.GetComponent<DecorationElementView>();
            decorationElementView.Init(userDecorationType);

            return decorationElementView;
        }

        public void OnActionRemainTimeChanged()
        {
            if (_udt != null)
            {
                // Shows the countdown only while the trader is in "Cooldown" with time left. Any
                // other action type, or zero time, shows the arrived message.
                DecorationTraderRemainTimeText.text = _udt.ActionRemainTime > 0 && _udt.ActionType == "Cooldown" ? UserService.GetTranslatedMessage("Travelling salesman arrive in:") + " " + Converters.UnitTimerText(_udt.ActionRemainTime, true, 2) : UserService.GetTranslatedMessage("Travelling salesman arrived");
            }
        }

        public void OnCloseButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.ToggleClose(this);
            ViewManager.MenuButtonView.ToggleHighlight();
        }

        /// <summary>
        /// Clears each row's subscriptions and the trader subscription before closing; Init
        /// restores both.
        /// </summary>
        public override void Close(bool transition = true)
        {
            foreach(DecorationElementView elementView in List)
            {
                elementView.ClearDisposables();
            }
            RemoveDisposable(_disUdt);
            base.Close(transition);
        }

    }
}
