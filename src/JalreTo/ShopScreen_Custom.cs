/*
 * Builds a character shop grid and keeps each item's look in step with ownership and the current
 * choice. On Start the first child of the grid is cloned once per character, and each clone is
 * named with its zero-padded id, wired to onCharSelected, and given a lock state and a price tier.
 * On each showing every item's state is refreshed, and the current character is selected again.
 * Items are found later by that name prefix, so the naming in populateCharacters and the match in
 * getShopItem must stay in step.
 */
using System.Collections;
using UnityEngine;

namespace JalreTo
{
    public class ShopScreen_Custom : IShopScreen
    {
        /// <summary>
        /// The character whose item is drawn as SELECTED; select reads it to put the previous item
        /// back to UNLOCKED before replacing it.
        /// </summary>
        Character selectedChar;

        public UITexture background;

        UIScrollView scrollView;
        UIGrid charGrid;

        protected override void Awake()
        {
            base.Awake();

            scrollView = transform.Find("Anim").Find("Scroller").GetComponent<UIScrollView>();
            charGrid = scrollView.transform.Find("Grid").GetComponent<UIGrid>();
            transform.Find("Anim").Find("Top").Find("NameBack").GetComponentInChildren<UILabel>().text = Language.get("Shop.Shop", true);
        }

        protected override void Start()
        {
            base.Start();
            populateCharacters();
        }

        // Update is called once per frame
        void Update() {
            if (Input.GetKeyDown(KeyCode.Escape) && PopupManager.instance.getCurrentPopup() == null) {
                onBackClick();
            }
        }

        void OnDisable() {
            SpringPanel spring = transform.Find("Anim").Find("Scroller").GetComponent<SpringPanel>();
            if (spring != null) Destroy(spring);
        }

        protected override void onHide() {
            gameObject.SetActive(false);
        }

        protected override void onShow(TorroDorArcade.State oldState) {
            selectedChar = TorroDorArcade.instance.getCurrentCharacter();

            gameObject.SetActive(true);
            TweenAlpha.Begin(background.gameObject, 0.2f, 0.82f);

            // The current character wins over every other rule; threshold characters then follow
            // isUnlocked, and the rest follow isOwned.
            foreach (Character c in CharacterManager.instance.characters) {
                ShopItem_Custom item = getShopItem(c);
                if (selectedChar == c) {
                    item.setState(ShopItem_Custom.State.SELECTED);
                } else if (c.unlockThreshold > 0) {
                    item.setState(CharacterManager.instance.isUnlocked(c) ? ShopItem_Custom.State.THRESHOLD_UNLOCKED : ShopItem_Custom.State.THRESHOLD_LOCKED);
                } else {
                    item.setState(CharacterManager.instance.isOwned(c) ? ShopItem_Custom.State.UNLOCKED : ShopItem_Custom.State.LOCKED);
                }
            }
            // Sends the current character's item through the normal click path, so an owned
            // character is selected again and the button sound plays.
            GameObject go = getShopItem(TorroDorArcade.instance.getCurrentCharacter()).gameObject;
            onCharSelected(go);
        }

        public void onCharSelected(GameObject uiChar) {
            int charID;
            // A name such as "007.Name" splits at the dot to "007", which parses to 7; a name with
            // no leading number makes TryParse fail, and the click is ignored.
            bool ok = int.TryParse(uiChar.name.Split(new char[] { '.' })[0], out charID);
            if (!ok) return;

            Character c = CharacterManager.instance.getCharacter(charID);

            bool owned = CharacterManager.instance.isOwned(c);

            if (owned) select(c);
            else {
                StartCoroutine(SetSkinPreview(c));
            }
        }

        /// <summary>
        /// Waits 0.25 seconds before opening the popup, then fetches the popup as the current one
        /// and gives it this shop and the item's state.
        /// </summary>
        IEnumerator SetSkinPreview(Character c)
        {
            ShopItem_Custom item = getShopItem(c);
            item.SaveNotification();
            item.FeedBackButton();
            yield return new WaitForSeconds(0.25f);
            PopupManager.instance.showPopup<PopUp_SkinPreview_Custom>();
            PopUp_SkinPreview_Custom previewPopUp = PopupManager.instance.getCurrentPopup().GetComponent<PopUp_SkinPreview_Custom>();
            previewPopUp.SetShop(this);
            previewPopUp.SetPopUp(c, item.state);
        }

        public void onBackClick() {
            var animator = GetComponent<Animator>();
            animator.SetTrigger("Close");
            TweenAlpha.Begin(background.gameObject, 0.2f, 0);
        }

        public void onDuplicateClick() {
            PopupManager.instance.showPopup<IPopup_IAP>();
            selectCharacter(selectedChar);
        }

        public void onAnimInFinish() {
            var animator = GetComponent<Animator>();
            animator.enabled = false;
        }

        public void onAnimOutFinish() {
            goBack();
        }

        void populateCharacters() {
            // This first child of the grid serves only as a template; it is destroyed once every
            // character has a clone.
            GameObject instance = charGrid.transform.GetChild(0).gameObject;

            foreach (Character character in CharacterManager.instance.characters) {
                ShopItem_Custom item = NGUITools.AddChild(instance.transform.parent.gameObject, instance).GetComponent<ShopItem_Custom>();
                item.name = string.Format("{0:D3}", character.id) + "." + character.internalName;
                item.SetInternalName(character.internalName);

                UITexture tex = item.texture;
                tex.mainTexture = character.menuTexture;
                tex.MakePixelPerfect();
                // Scales the texture to the configured height and keeps its aspect ratio: a
                // texture 400 high and 300 wide, with characterHeight 200, gives scalar 2, height
                // 200 and width 150.
                float scalar = tex.height / TorroDorArcade.instance.configuration.characterHeight;
                tex.height = (int)TorroDorArcade.instance.configuration.characterHeight;
                tex.width = (int)(tex.width / scalar);

                // Any price of zero or below, including the negative tier codes, shows the
                // localized free text instead of a number.
                item.priceText.text = character.price > 0 ? "" + character.price : Language.get("Shop.Free", true);

                UIEventTrigger trigger = item.GetComponent<UIEventTrigger>();
                // NGUI calls onCharSelected by name, and the parameter binds the clone's
                // GameObject so that the handler can read the id from its name.
                EventDelegate evt = new EventDelegate(this, "onCharSelected");
                evt.parameters[0] = new EventDelegate.Parameter(item.gameObject);
                EventDelegate.Add(trigger.onClick, evt);

                if (character.unlockThreshold > 0) {
                    item.setState(CharacterManager.instance.isUnlocked(character) ? ShopItem_Custom.State.THRESHOLD_UNLOCKED : ShopItem_Custom.State.THRESHOLD_LOCKED);
                } else {
                    item.setState(CharacterManager.instance.isOwned(character) ? ShopItem_Custom.State.UNLOCKED : ShopItem_Custom.State.LOCKED);
                }

                // Prices of -1, -2 and -3 are passed on as tiers unchanged, and threshold
                // characters get -10. The rest are compared with the tier starts: with tier 2
                // starting at 500 and tier 3 at 1000, a price of 750 gives tier 2.
                if (character.price == -1 || character.price == -2 || character.price == -3) {
                    item.setTier(character.price);
                } else if (character.unlockThreshold > 0) {
                    item.setTier(-10);
                } else if (character.price >= TorroDorArcade.instance.configuration.characterTier3Start) {
                    item.setTier(3);
                } else if (character.price >= TorroDorArcade.instance.configuration.characterTier2Start) {
                    item.setTier(2);
                } else {
                    item.setTier(1);
                }
            }

            Destroy(instance);
            charGrid.enabled = true;

            // The child count plus one is divided by the items per line and rounded up: 10
            // children with 4 per line give 11/4, which rounds up to 3 rows, so scrolling is
            // turned off.
            var rows = Mathf.CeilToInt((float)(charGrid.GetChildList().Count + 1) / charGrid.maxPerLine);
            if (rows < 4)
            {
                scrollView.enabled = false;
            }
            else
            {
                charGrid.pivot = UIWidget.Pivot.Top;
                charGrid.enabled = true;
            }

            Invoke("repositionBottom", 0.2f);
        }

        void repositionBottom() {
            GameObject lastInstance = getShopItem(CharacterManager.instance.getCharacter(CharacterManager.instance.characters.Length - 1)).gameObject;
        }

        ShopItem_Custom getShopItem(Character c) {
            foreach (Transform t in charGrid.transform) {
                // The dot after the padded id makes the match exact, so id 1 ("001.") cannot match
                // "0010.". The method returns null when no item matches.
                if (t.name.StartsWith(string.Format("{0:D3}", c.id) + ".")) return t.GetComponent<ShopItem_Custom>();
            }
            return null;
        }

        public void select(Character c) {
            // The previous item goes back to UNLOCKED, with its sprites refreshed, only if that
            // character is owned.
            if (selectedChar != null && CharacterManager.instance.isOwned(selectedChar)) {
                getShopItem(selectedChar).setState(ShopItem_Custom.State.UNLOCKED);
                getShopItem(selectedChar).UpdateSprites();
            }

            getShopItem(c).setState(ShopItem_Custom.State.SELECTED);
            selectedChar = c;

            // Once the grid shows the new choice, selectCharacter passes it on.
            selectCharacter(selectedChar);

            SoundManager.PlayByName("button");
        }
    }
}
