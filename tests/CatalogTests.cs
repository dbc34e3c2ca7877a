/*
 * Checks the food and ingredient catalogs that open from the results screen. Each test first
 * brings the game to results with Level.Results. It then changes saved preferences or manager
 * data, opens the menu by tapping named buttons and running the engine clock, and asserts on the
 * scroll panel's rows, PlayerPrefs keys, sprite names and materials. OpenFoodTab and Row are
 * shared by the later tests; Row reads rows by child index, so these tests depend on rows being
 * built in food-list order. Timing matters: the loading overlay and a partial row count are
 * visible right after a tap, and the full count only after running the engine.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The food catalog and the ingredient catalog, opened from the results screen.
public class CatalogTests
{
    /// <summary>
    /// Taps the catalog button and then the food tab, running the engine for a second after each.
    /// The first test shows that one second is enough for every row to be built before the menu is
    /// looked up.
    /// </summary>
    static FoodCatalogMenu OpenFoodTab()
    {
        Level.Tap("BtnResultCatalog");
        Engine.Run(1f);
        Level.Tap("BtnCatalogFood");
        Engine.Run(1f);
        return Level.Get<FoodCatalogMenu>("FoodCatalogMenu");
    }

    /// <summary>
    /// Row i is child i of the menu's scroll panel. GetChild throws for an index past the rows
    /// built so far.
    /// </summary>
    static FoodDisplay Row(FoodCatalogMenu menu, int i)
    {
        return menu.scrollPanel.GetChild(i).GetComponent<FoodDisplay>();
    }

    [Fact]
    public void FoodTabBuildsARowPerFoodWithTheStoredSelectionAndCullsFarRows()
    {
        Level.Results();
        // Index 2 is stored before the menu opens, so the third row must come up with the selected
        // background.
        PlayerPrefs.SetInt("firstfoodindex", 2);
        Level.Tap("BtnResultCatalog");
        Engine.Run(1f);
        FoodCatalogMenu menu = Level.Get<FoodCatalogMenu>("FoodCatalogMenu");
        // The tutorial shows on the first open. Tapping its OK button hides it and records
        // tutorial2 as 1.
        Assert.True(menu.tutorial.activeSelf);
        Level.Tap("BtnTut2Ok");
        Assert.False(menu.tutorial.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial2"));

        Level.Tap("BtnCatalogFood");
        // Right after the tap the view is still loading with only two rows; the rest arrive while
        // the engine runs.
        Assert.True(menu.loading.activeSelf);
        Assert.Equal(2, menu.scrollPanel.childCount);
        Engine.Run(1f);
        Assert.False(menu.loading.activeSelf);
        FoodInfo[] foods = Level.Get<AnimalManager>("AnimalManager").foodList;
        Assert.Equal(foods.Length, menu.scrollPanel.childCount);
        for (int i = 0; i < foods.Length; i++)
        {
            FoodDisplay row = Row(menu, i);
            Assert.True(row.gameObject.activeSelf);
            // In a fresh save every food is at level 1, so each label reads "Lv 1/" plus that
            // food's maxLevel. The row's sprites come from the food prefab's SpriteRenderer and
            // from its first secret ingredient.
            Assert.Same(foods[i].prefab.GetComponent<SpriteRenderer>().sprite, row.foodImage.sprite);
            Assert.Equal("Lv 1/" + foods[i].maxLevel, row.txtLevel.text);
            Assert.Same(foods[i].secrets[0].item, row.ingrDisplays[0].imgIngr.sprite);
            Assert.Equal(i == 2 ? "catalog_row_selected" : "catalog_row", row.background.sprite.name);
        }

        // Scrolled to the end, the first row is far above the view; scrolled back, it returns.
        Engine.Swipe(new Vector2(320, 400), new Vector2(320, 700), 0.1f);
        // One more frame lets the menu update the rows after the swipe. Row 0 is then inactive
        // while row 1 is still shown.
        Engine.Frame();
        Assert.False(Row(menu, 0).gameObject.activeSelf);
        Assert.True(Row(menu, 1).gameObject.activeSelf);
        Engine.Swipe(new Vector2(320, 700), new Vector2(320, 400), 0.1f);
        Engine.Frame();
        Assert.True(Row(menu, 0).gameObject.activeSelf);
    }

    [Fact]
    public void ChoosingAnUnlockedRowStoresItAndTheNextRoundStartsWithThatFood()
    {
        Level.Results();
        FoodInfo first = Level.Get<AnimalManager>("AnimalManager").foodList[0];
        // Maxing food 0 is what unlocks row 1. Row 2 stays locked, so the second tap must leave
        // index 1 stored and row 2 unselected.
        first.level = first.maxLevel;
        FoodCatalogMenu menu = OpenFoodTab();

        Engine.Tap(Row(menu, 1).gameObject);
        Engine.Tap(Row(menu, 2).gameObject);

        Assert.Equal(1, PlayerPrefs.GetInt("firstfoodindex"));
        Assert.Equal("catalog_row", Row(menu, 0).background.sprite.name);
        Assert.Equal("catalog_row_selected", Row(menu, 1).background.sprite.name);
        Assert.Equal("catalog_row", Row(menu, 2).background.sprite.name);
        // Going back and replaying starts a new round, whose private foodAvatar proxy must hold
        // food id 1.
        Level.Tap("BtnCatalogBack");
        Engine.Run(1f);
        Level.Tap("BtnResultReplay");
        Engine.Run(1f);
        Assert.Equal(1, Level.Field<FoodProxy>(Level.Get<MainGameMenuB>("MainPanel"), "foodAvatar").GetFoodInfo().foodid);
    }

    [Fact]
    public void LevellingSpendsOneInStockIsRefusedAtZeroAndAtMaxAndMaxingUnlocksTheNext()
    {
        Level.Results();
        IngrManager ingr = Level.Get<IngrManager>("IngredientManager");
        FoodInfo[] foods = Level.Get<AnimalManager>("AnimalManager").foodList;
        // Food 0 starts at level 2 with two of its first ingredient in stock, so one level-up is
        // possible before reaching max.
        foods[0].level = 2;
        SecretIngredient salt = ingr.GetSecret(foods[0].secrets[0].item);
        salt.currAmount = 2;
        // Food 1's second ingredient is given stock. Its slot being off at first can then only
        // come from food 1 being locked, not from an empty stock.
        ingr.GetSecret(foods[1].secrets[1].item).currAmount = 1;
        FoodCatalogMenu menu = OpenFoodTab();
        MenuIngrDisplay saltSlot = Row(menu, 0).ingrDisplays[0], sugarSlot = Row(menu, 0).ingrDisplays[1];
        Button nextSlot = Row(menu, 1).ingrDisplays[1].GetComponent<Button>();

        // Sugar has no stock, so its button is off and its image uses the slot's hsvMat. Tapping
        // it must leave the level at 2.
        Assert.False(sugarSlot.GetComponent<Button>().interactable);
        Assert.Same(sugarSlot.hsvMat, sugarSlot.imgIngr.material);
        Engine.Tap(sugarSlot.gameObject);
        Assert.Equal(2, foods[0].level);
        Assert.False(nextSlot.interactable);

        // Tapping salt raises level 2 to 3 and saves foodlevel0 = 3. It spends one of two salt,
        // saving secretsp_salt = 1. The label shows "Lv 3/3", so food 0's maxLevel is 3; a sound
        // is logged, and food 1's slot turns on.
        Engine.Tap(saltSlot.gameObject);
        Assert.Equal(3, PlayerPrefs.GetInt("foodlevel0"));
        Assert.Equal(1, PlayerPrefs.GetInt("secretsp_salt"));
        Assert.Equal("Lv 3/3", Row(menu, 0).txtLevel.text);
        Assert.Contains("audio: update_animal", Engine.log);
        Assert.True(nextSlot.interactable);

        // At max the third tap is refused: stock stays 1 and the level stays 3.
        Engine.Tap(saltSlot.gameObject);
        Assert.Equal(1, salt.currAmount);
        Assert.Equal(3, foods[0].level);
    }

    [Fact]
    public void IngredientCatalogShowsTheStockAndRecountsWhenLoadedAgain()
    {
        Level.Results();
        IngrManager ingr = Level.Get<IngrManager>("IngredientManager");
        // One of secrets[0] in stock; the test expects grid item 0 and row 0's first slot to be
        // that same ingredient.
        ingr.secrets[0].currAmount = 1;
        FoodCatalogMenu menu = OpenFoodTab();
        Transform grid = menu.ingrView.GetComponent<IngrCatalogMenu>().scrollPanel;
        IngrMenuItem salt = grid.GetChild(0).GetComponent<IngrMenuItem>();
        // The grid has one item for each secret whose rarity isn't 10.
        Assert.Equal(ingr.secrets.Count(s => s.rarity != 10), grid.childCount);
        Assert.Equal("1", salt.amount.text);
        // An item in stock has no material, while an item with none uses grayMat.
        Assert.Null(salt.img.material);
        Assert.Same(salt.grayMat, grid.GetChild(1).GetComponent<IngrMenuItem>().img.material);

        // Spending the single stocked ingredient through row 0, then tapping the ingredient tab
        // with no engine run in between, must recount at once: "0" and gray.
        Engine.Tap(Row(menu, 0).ingrDisplays[0].gameObject);
        Level.Tap("BtnCatalogIngr");

        Assert.Equal("0", salt.amount.text);
        Assert.Same(salt.grayMat, salt.img.material);
    }

    [Fact]
    public void ACatalogLeftWhileItLoadsIsWholeWhenShownAgain()
    {
        Level.Results();
        int foods = Level.Get<AnimalManager>("AnimalManager").foodList.Length;
        int items = Level.Get<IngrManager>("IngredientManager").secrets.Count(s => s.rarity != 10);
        Level.Tap("BtnResultCatalog");
        FoodCatalogMenu menu = Level.Get<FoodCatalogMenu>("FoodCatalogMenu");
        IngrCatalogMenu ingrMenu = menu.ingrView.GetComponent<IngrCatalogMenu>();
        // Back is tapped straight after opening, and the engine runs only 0.2 s, so the menu is
        // still on its way out.
        Level.Tap("BtnCatalogBack");
        Engine.Run(0.2f);
        // Tapped as the menu slides out, the food tab leaves both views part-built when the menu closes.
        Level.Tap("BtnCatalogFood");
        Engine.Run(0.3f);
        Assert.False(menu.gameObject.activeSelf);
        // Both builds were cut short: at least one food row exists but not all of them, and the
        // ingredient grid may be empty but not full.
        Assert.InRange(menu.scrollPanel.childCount, 1, foods - 1);
        Assert.InRange(ingrMenu.scrollPanel.childCount, 0, items - 1);

        // Reopening must complete both views to their exact counts, neither keeping the partial
        // rows as extras nor stopping short.
        Level.Tap("BtnResultCatalog");
        Engine.Run(1f);
        Assert.False(menu.loading.activeSelf);
        Assert.Equal(foods, menu.scrollPanel.childCount);
        for (int i = 1; i < foods; i++)
        {
            // Each row sits exactly 210 below the one before, compared to 3 decimal places; for
            // example, row 0 at y puts row 3 at y - 630.
            Assert.Equal(Row(menu, i - 1).transform.localPosition.y - 210f, Row(menu, i).transform.localPosition.y, 3);
        }
        Level.Tap("BtnCatalogIngr");
        Engine.Run(1f);
        Assert.False(ingrMenu.loading.activeSelf);
        Assert.Equal(items, ingrMenu.scrollPanel.childCount);
    }
}
