/// <summary>
/// Runs a two-stage prize trade dialog made of scene objects that are switched on and off.
/// Open_Buy_Sell_Window shows a title with buy and sell prices. Open_Yes_No_Window hides that panel
/// and shows a confirmation for one choice, storing in m_buying whether it was a buy, which
/// Is_Buying reports. Each open method first hides the other panel and the bonus message from
/// State.collections_manager_script. Awake publishes the instance through
/// State.prizes_buysell_script, and Start sets draw order and colors once; Buy, Sell and Main do
/// nothing.
/// </summary>
[System.Serializable]
public class PrizesBuyingSelling : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject OBJ_B_BUY;

    public UnityEngine.GameObject OBJ_T_BUY_FOR_VALUE;

    public UnityEngine.TextMesh TEXT_BUY_FOR_VALUE;

    public UnityEngine.GameObject OBJ_T_BUY_FOR_LABEL;

    public UnityEngine.GameObject OBJ_BUY_FOR_ICON;

    public UnityEngine.GameObject OBJ_B_SELL;

    public UnityEngine.GameObject OBJ_T_SELL_FOR_VALUE;

    public UnityEngine.TextMesh TEXT_SELL_FOR_VALUE;

    public UnityEngine.GameObject OBJ_T_SELL_FOR_LABEL;

    public UnityEngine.GameObject OBJ_SELL_FOR_ICON;

    public UnityEngine.GameObject OBJ_T_SELL_WARNING;

    public UnityEngine.GameObject OBJ_T_TITLE;

    public UnityEngine.TextMesh TEXT_TITLE;

    public UnityEngine.GameObject OBJ_B_YES;

    public UnityEngine.GameObject OBJ_T_YES;

    public UnityEngine.GameObject OBJ_B_NO;

    public UnityEngine.GameObject OBJ_T_NO;

    public UnityEngine.GameObject OBJ_YOU_HAVE_SUGAR_ICON;

    public UnityEngine.GameObject OBJ_T_YOU_HAVE_LEFT;

    public UnityEngine.GameObject OBJ_T_YOU_HAVE_RIGHT;

    public UnityEngine.TextMesh TEXT_YOU_HAVE_LEFT;

    public UnityEngine.TextMesh TEXT_YOU_HAVE_RIGHT;

    public UnityEngine.GameObject OBJ_T_SELL_FOR_BUY_FOR_LEFT;

    public UnityEngine.GameObject OBJ_T_SELL_FOR_BUY_FOR_RIGHT;

    public UnityEngine.TextMesh TEXT_SELL_FOR_BUY_FOR_LEFT;

    public UnityEngine.TextMesh TEXT_SELL_FOR_BUY_FOR_RIGHT;

    public UnityEngine.GameObject OBJ_ICON_BUY_FOR_YES_NO;

    public UnityEngine.GameObject OBJ_ICON_SELL_FOR_YES_NO;

    /// <summary>
    /// Written only by Open_Yes_No_Window, so it reads false until the first confirmation is
    /// opened.
    /// </summary>
    private bool m_buying;

    public PrizesBuyingSelling()
    {
    }

    public virtual void Awake()
    {
        // Other scripts reach this dialog through this static slot, so it is filled in Awake,
        // before any Start can look it up.
        global::State.prizes_buysell_script = this;
    }

    public virtual void Start()
    {
        // Start runs after Awake, so the static slot is already set; every inspector reference
        // used below must be assigned, or the first null one throws here.
        Set_Rendering();
    }

    public virtual void Buy()
    {
    }

    public virtual void Sell()
    {
    }

    public virtual bool Is_Buying()
    {
        return m_buying;
    }

    public virtual void Set_Rendering()
    {
        // Unity draws higher render queues later, so buttons at 11000 come first and their texts
        // and icons at 12000 draw over them.
        OBJ_B_BUY.renderer.material.renderQueue = 11000;
        OBJ_BUY_FOR_ICON.renderer.material.renderQueue = 12000;
        OBJ_B_SELL.renderer.material.renderQueue = 11000;
        OBJ_SELL_FOR_ICON.renderer.material.renderQueue = 12000;
        OBJ_T_BUY_FOR_VALUE.renderer.material.renderQueue = 12000;
        OBJ_T_BUY_FOR_LABEL.renderer.material.renderQueue = 12000;
        OBJ_T_SELL_FOR_VALUE.renderer.material.renderQueue = 12000;
        OBJ_T_SELL_FOR_LABEL.renderer.material.renderQueue = 12000;
        OBJ_T_TITLE.renderer.material.renderQueue = 12000;
        OBJ_T_SELL_WARNING.renderer.material.renderQueue = 12000;
        OBJ_B_YES.renderer.material.renderQueue = 11000;
        OBJ_B_NO.renderer.material.renderQueue = 11000;
        OBJ_YOU_HAVE_SUGAR_ICON.renderer.material.renderQueue = 12000;
        OBJ_T_YOU_HAVE_LEFT.renderer.material.renderQueue = 12000;
        OBJ_T_YOU_HAVE_RIGHT.renderer.material.renderQueue = 12000;
        OBJ_T_SELL_FOR_BUY_FOR_LEFT.renderer.material.renderQueue = 12000;
        OBJ_T_SELL_FOR_BUY_FOR_RIGHT.renderer.material.renderQueue = 12000;
        OBJ_T_YES.renderer.material.renderQueue = 12000;
        // The YES and NO labels get black text here; OnApplicationPause applies the same color
        // again.
        OBJ_T_YES.renderer.material.color = UnityEngine.Color.black;
        OBJ_T_NO.renderer.material.renderQueue = 12000;
        OBJ_T_NO.renderer.material.color = UnityEngine.Color.black;
        OBJ_ICON_BUY_FOR_YES_NO.renderer.material.renderQueue = 12000;
        OBJ_ICON_SELL_FOR_YES_NO.renderer.material.renderQueue = 12000;
    }

    public virtual void Open_Buy_Sell_Window(string title, int buy_price, int sell_price)
    {
        // The prices are written even while the panel is hidden, so they are ready when it
        // appears; a buy_price of 50 gives "for 50".
        TEXT_BUY_FOR_VALUE.text = "for " + buy_price;
        TEXT_SELL_FOR_VALUE.text = "for " + sell_price;
        // Hides any confirmation first, so returning from the yes/no stage leaves none of its
        // buttons or texts on screen.
        Close_Yes_No_Window();
        State.collections_manager_script.Close_Bonus_Message();
        OBJ_T_TITLE.active = true;
        TEXT_TITLE.text = title;
        OBJ_B_BUY.active = true;
        OBJ_T_BUY_FOR_VALUE.active = true;
        OBJ_T_BUY_FOR_LABEL.active = true;
        OBJ_BUY_FOR_ICON.active = true;
        OBJ_B_SELL.active = true;
        OBJ_T_SELL_FOR_VALUE.active = true;
        OBJ_T_SELL_FOR_LABEL.active = true;
        OBJ_SELL_FOR_ICON.active = true;
    }

    public virtual void Close_Buy_Sell_Window()
    {
        // Only hides objects; the title and price texts keep their values until the next
        // Open_Buy_Sell_Window overwrites them.
        OBJ_T_TITLE.active = false;
        OBJ_B_BUY.active = false;
        OBJ_T_BUY_FOR_VALUE.active = false;
        OBJ_T_BUY_FOR_LABEL.active = false;
        OBJ_BUY_FOR_ICON.active = false;
        OBJ_B_SELL.active = false;
        OBJ_T_SELL_FOR_VALUE.active = false;
        OBJ_T_SELL_FOR_LABEL.active = false;
        OBJ_SELL_FOR_ICON.active = false;
    }

    public virtual void Open_Yes_No_Window(bool buying, int price)
    {
        // The choice panel is hidden before the confirmation is shown, so the two stages never
        // show at once through these calls.
        Close_Buy_Sell_Window();
        State.collections_manager_script.Close_Bonus_Message();
        OBJ_T_SELL_FOR_BUY_FOR_LEFT.active = true;
        OBJ_T_SELL_FOR_BUY_FOR_RIGHT.active = true;
        OBJ_B_YES.active = true;
        OBJ_T_YES.active = true;
        OBJ_B_NO.active = true;
        OBJ_T_NO.active = true;
        if (buying)
        {
            m_buying = true;
            // Only a purchase shows the player's balance; Sugar.player_sugar is read once here and
            // is not refreshed while the window stays open.
            OBJ_T_YOU_HAVE_LEFT.active = true;
            OBJ_T_YOU_HAVE_RIGHT.active = true;
            OBJ_ICON_BUY_FOR_YES_NO.active = true;
            OBJ_YOU_HAVE_SUGAR_ICON.active = true;
            TEXT_YOU_HAVE_LEFT.text = "You have " + Sugar.player_sugar;
            TEXT_YOU_HAVE_RIGHT.text = "Sugar";
            TEXT_SELL_FOR_BUY_FOR_LEFT.text = "Buy for " + price;
            TEXT_SELL_FOR_BUY_FOR_RIGHT.text = "Sugar?";
        }
        else
        {
            // The sell branch does not touch the balance line or the buy icon and leaves them as
            // they were.
            m_buying = false;
            OBJ_ICON_SELL_FOR_YES_NO.active = true;
            TEXT_SELL_FOR_BUY_FOR_LEFT.text = "Sell for " + price;
            TEXT_SELL_FOR_BUY_FOR_RIGHT.text = "Cookies?";
        }
    }

    public virtual void Close_Yes_No_Window()
    {
        // Also hides the sell warning, which nothing in this class ever shows.
        OBJ_T_SELL_WARNING.active = false;
        OBJ_ICON_BUY_FOR_YES_NO.active = false;
        OBJ_ICON_SELL_FOR_YES_NO.active = false;
        OBJ_T_YOU_HAVE_LEFT.active = false;
        OBJ_T_YOU_HAVE_RIGHT.active = false;
        OBJ_T_SELL_FOR_BUY_FOR_LEFT.active = false;
        OBJ_T_SELL_FOR_BUY_FOR_RIGHT.active = false;
        OBJ_B_YES.active = false;
        OBJ_T_YES.active = false;
        OBJ_B_NO.active = false;
        OBJ_T_NO.active = false;
        OBJ_YOU_HAVE_SUGAR_ICON.active = false;
    }

    public virtual void OnApplicationPause(bool paused)
    {
        // Only the pause case is handled; on resume nothing is reset.
        if (paused)
        {
            // Goes through the static slot rather than this instance, so it affects whichever
            // dialog Awake registered last.
            global::State.prizes_buysell_script.OBJ_T_YES.renderer.material.color = UnityEngine.Color.black;
            global::State.prizes_buysell_script.OBJ_T_NO.renderer.material.color = UnityEngine.Color.black;
        }
    }

    /// <summary>
    /// Empty, as are Buy and Sell.
    /// </summary>
    public virtual void Main()
    {
    }
}
