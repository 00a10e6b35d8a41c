/*
 * Register supplies, through Game.Prefab, a builder for each resource name the pop-up scripts
 * load. Each builder receives the prefab root, adds children and components, and fills the public
 * fields those scripts read. Icons and images are created inactive so the scripts decide what to
 * show, and buttons get their Action enum values here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part for the pop-ups of the economy: prefabs under the names the code loads.</summary>
static class Prefabs
{
    /// <summary>
    /// The Text sits on the button itself. Builders call this on the left of an assignment whose
    /// right side is popUp.GetComponentInChildren&lt;Text&gt;(); C# evaluates the left operand
    /// first, so this Text already exists when that search runs.
    /// </summary>
    static T Item<T>(string name, GameObject parent) where T : Component
    {
        T item = Game.Button<T>(name, parent);
        item.gameObject.AddComponent<Text>();
        return item;
    }

    /// <summary>
    /// Inactive so the pop-up script decides which of these to show.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Game.Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    public static void Register()
    {
        Game.Prefab("Shop", shop =>
        {
            ShopInputHandler strip = Game.Add<ShopInputHandler>("Strip", shop);
            strip.speed = 10;
            strip.navPoint = Game.Obj("NavPoint", shop);
            // Each item name is parsed into a Shop.Actions value, so every name must be an exact
            // member of that enum or Enum.Parse throws ArgumentException.
            foreach (string item in new[] { "Diamonds0", "Diamonds1", "Coins0", "Coins1", "Coins3", "FixClaw0", "Tab1" })
                Game.Button<Shop>(item, strip.gameObject).Action = (Shop.Actions)System.Enum.Parse(typeof(Shop.Actions), item);
        });
        Game.Prefab("Shop/BuyDiamonds", popUp =>
        {
            ShopBuyDiamonds buy = popUp.AddComponent<ShopBuyDiamonds>();
            buy.g0 = Hidden("g0", popUp);
            buy.g1 = Hidden("g1", popUp);
            buy.g2 = Hidden("g2", popUp);
            buy.g3 = Hidden("g3", popUp);
        });
        Game.Prefab("Shop/Success", popUp =>
        {
            ShopSuccess success = popUp.AddComponent<ShopSuccess>();
            success.titleText = Game.Text("Title", popUp);
            success.DiamondImg = Hidden("Diamond", popUp);
            success.CoinImg = Hidden("Coin", popUp);
            success.FixclawImg = Hidden("Fixclaw", popUp);
        });
        Game.Prefab("FixClaw", popUp =>
        {
            // Only the free button is given an Action; the buy button keeps its default one.
            Item<FixClaw>("BuyFix", popUp).text = popUp.GetComponentInChildren<Text>();
            Game.Button<FixClaw>("FreeFix", popUp).Action = FixClaw.Actions.Free;
        });
        Game.Prefab("FixToys", popUp =>
        {
            Item<FixToys>("BuyToys", popUp).text = popUp.GetComponentInChildren<Text>();
            Game.Button<FixToys>("FreeToys", popUp).Action = FixToys.Actions.Free;
        });
        Game.Prefab("BuyTime", popUp =>
        {
            Item<BuyTime>("BuyTimeButton", popUp).text = popUp.GetComponentInChildren<Text>();
            BuyTime free = Game.Button<BuyTime>("FreeTime", popUp);
            free.Action = BuyTime.Actions.Free;
            // The free button gets its own Text, separate from the buy button's.
            free.text = Game.Text("FreeText", popUp);
        });
        Game.Prefab("AddCoins", popUp =>
        {
            Item<AddCoins>("BuyCoins", popUp).textPrice = popUp.GetComponentInChildren<Text>();
            // The free coins button sits under an extra holder object rather than directly under
            // the pop-up.
            Game.Button<AddCoins>("FreeCoins", Game.Obj("FreeHolder", popUp)).Action = AddCoins.Actions.Free;
        });
        Game.Prefab("Reward", popUp =>
        {
            RewardPopUp reward = popUp.AddComponent<RewardPopUp>();
            reward.quantityText = Game.Text("Quantity", popUp);
            reward.DiamondImg = Hidden("DiamondImg", popUp);
            reward.CoinImg = Hidden("CoinImg", popUp);
            reward.BombImg = Hidden("BombImg", popUp);
        });
        Game.Prefab("WheelOfFortune", popUp =>
        {
            // The spin button and the arrow share this one wheel body, and the prize children
            // below are created on it.
            GameObject wheel = Game.Obj("Wheel", popUp, typeof(Rigidbody2D), typeof(HingeJoint2D));
            WOFButton button = Game.Button<WOFButton>("Spin", popUp);
            button.gameObject.AddComponent<Animator>();
            button.wheel = wheel;
            button.btnText = Game.Text("SpinText", popUp);
            WOFArrow arrow = Game.Add<WOFArrow>("Arrow", popUp);
            arrow.wheel = wheel;
            arrow.wheelButton = button.gameObject;
            arrow.next = Hidden("Next", popUp);
            arrow.textSeparator = Game.Text("Separator", popUp);
            arrow.textAmount = Game.Text("Amount", popUp);
            arrow.bombs = Hidden("BombsIcon", popUp);
            arrow.coins = Hidden("CoinsIcon", popUp);
            arrow.diamonds = Hidden("DiamondsIcon", popUp);
            arrow.none = Hidden("NoneIcon", popUp);
            arrow.ads = Hidden("AdsIcon", popUp);
            // One child with a BoxCollider2D per prize name, parented to the wheel.
            foreach (string prize in new[] { "coins", "diamonds", "bombs", "none", "ads" })
                Game.Obj(prize, wheel, typeof(BoxCollider2D));
        });
    }
}
