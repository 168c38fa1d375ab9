/*
 * Tracks horizontal paging across screen-wide sheets and draws a row of page dots. hOffset is the
 * scroll in pixels. Update turns mouse drags, touch deltas and MoveLeft/MoveRight calls into a
 * velocity, hOffsetMove. updateHOffset scrolls by that velocity and snaps to the next sheet
 * boundary it crosses. Enumerating a Paging yields the sheet indices 0 to sheets-1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Menu
{
    internal class Paging : IEnumerable<int>
    {
        private static TextureDetails page;
        /// <summary>
        /// A speed in units of Screen.width/48 px per Update. It scrolls only while its magnitude
        /// exceeds 2, is capped at ±2.5, and positive values scroll toward lower sheets.
        /// </summary>
        private float hOffsetMove;
        private bool touchStarted;

        public readonly int sheets;

        public Paging(int sheets)
        {
            enabled = true;
            this.sheets = sheets;

            if (page == null)
                loadResources();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool enabled { get; set; }

        public float hOffset { get; private set; }
        public float hOffsetPage { get { return hOffset / Screen.width; } set { hOffset = value * Screen.width; } }
        /// <summary>
        /// Rounds the offset in sheets, so a sheet counts as current once it is scrolled past
        /// halfway: 1.4 gives 1 and 1.6 gives 2.
        /// </summary>
        public int hOffsetPageInt { get { return Mathf.RoundToInt(hOffsetPage); } set { hOffsetPage = value; } }

        /// <summary>
        /// Set while a move is running. It blocks mouse drags and velocity resets until
        /// updateHOffset reaches a boundary and clears it.
        /// </summary>
        public bool offsetLocked { get; private set; }

        public bool MoveLeft()
        {
            // Fails on the first sheet. Otherwise it starts a full-speed move that updateHOffset
            // carries to the next boundary.
            bool success = hOffsetPage > 0;

            if (success)
            {
                hOffsetMove = 2.5f;
                offsetLocked = true;
            }

            return success;
        }

        public bool MoveRight()
        {
            bool success = hOffsetPage < sheets - 1;

            if (success)
            {
                hOffsetMove = -2.5f;
                offsetLocked = true;
            }

            return success;
        }

        public void Update()
        {
            // Each Update while the axis magnitude exceeds 0.1, the mouse adds ±1, so a drag needs
            // three Updates in one direction to pass 2 and start moving.
            if (Input.GetMouseButton(0) && !offsetLocked)
                hOffsetMove += calculateHOffsetMove(Controls.xAxis);
            else if (Controls.touchBegan)
            {
                touchStarted = true;
                hOffsetMove += calculateHOffsetMove(Input.touches[0].deltaPosition.x * 0.8f);
            }

            // A released mouse button or an ended touch zeroes an unlocked velocity. A locked move
            // runs on to its boundary.
            if (!offsetLocked) resetMove();
            updateHOffset();
        }

        public void OnGUI()
        {
            // Places the first dot so the row is roughly centred, with dots spaced by their width
            // plus spacing/2. Example with sheets 3, spacing 20 and width 40: x = W/2 - 10 - 60 =
            // W/2 - 70, which centres the 140 px row exactly.
            page.position.x = Screen.width / 2 - MenuAssets.Instance.spacing * Mathf.Floor((sheets - 1) / 2) / 2f + MenuAssets.Instance.spacing * (sheets % 2 == 0 ? 0.5f : 0) / 2f - page.position.width * sheets / 2;

            for (int i = 0; i < sheets; i++)
            {
                // The current sheet's dot uses the main texture, and the others use altTexture.
                GUI.DrawTexture(page.position, hOffsetPageInt == i ? page.texture : page.altTexture);
                page.position.x += page.position.width + MenuAssets.Instance.spacing / 2f;
            }
        }

        private bool resetMove()
        {
            if (!Input.GetMouseButtonUp(0))
            {
                if (!touchStarted || Controls.touching)
                    return false;
            }

            hOffsetMove = 0;
            touchStarted = false;
            return true;
        }

        private int calculateHOffsetMove(float axis)
        {
            // A dead zone of 0.1. A zero axis gives direction -1, but moving is 0, so the result
            // is 0.
            var moving = Math.Abs(axis) > 0.1f ? 1 : 0;
            var direction = axis > 0 ? 1 : -1;
            return moving * direction;
        }

        private void updateHOffset()
        {
            // Integer division: a 1920 px screen gives 40 px, so full speed moves 100 px per
            // Update and one sheet takes about 19 Updates.
            var step = Screen.width / 48;
            var oldHOffset = hOffset;

            if (Mathf.Abs(hOffsetMove) <= 2)
                return;

            if (hOffsetMove < -2.5f)
                hOffsetMove = -2.5f;

            if (hOffsetMove > 2.5f)
                hOffsetMove = 2.5f;

            offsetLocked = true;

            hOffset -= hOffsetMove * step;

            if (hOffset < 0)
            {
                offsetLocked = false;
                hOffset = 0;
                hOffsetMove = 0;
            }

            // Crossing any inner boundary in either direction snaps onto it and stops, so each
            // move advances one sheet. The two ends are clamped separately.
            for (var i = 1; i < sheets - 1; i++)
            {
                if ((hOffset >= Screen.width * i && oldHOffset < Screen.width * i) || (hOffset <= Screen.width * i && oldHOffset > Screen.width * i))
                {
                    offsetLocked = false;
                    hOffset = Screen.width * i;
                    hOffsetMove = 0;
                }
            }

            if (hOffset > Screen.width * (sheets - 1))
            {
                offsetLocked = false;
                hOffset = Screen.width * (sheets - 1);
                hOffsetMove = 0;
            }
        }

        private static void loadResources()
        {
            var height = Screen.height * 0.02f;
            var width = height / 45f * 135f;

            page = new TextureDetails(new Rect(0f, Screen.height - MenuAssets.Instance.spacing - Screen.height * 0.15f - height, width, height), Resources.Load("page_on") as Texture, Resources.Load("page_off") as Texture);
        }

        /// <summary>
        /// Yields 0, 1, …, sheets-1, and nothing when sheets is 0 or less.
        /// </summary>
        public IEnumerator<int> GetEnumerator()
        {
            int idx = 0;
            while (idx < sheets)
            {
                yield return idx;
                ++idx;
            }
        }
    }
}
