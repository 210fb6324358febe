/*
 * Runs the main menu's store tab and its floating variant. initialize must be called with the
 * scene's instance first: it sets the static Instance, subscribes to menu, store, version and
 * wallet events, installs a custom grid sort and ensures a coins-for-ads card exists. Product
 * cards are built once, when the store is opened or products become ready, and then kept. An
 * unlock card is added only in the free version and is removed once the game becomes paid. Editor
 * context-menu commands pad the scroll grid with blank fillers when its cards do not fill the
 * view.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreView : MonoBehaviour {
	
	static StoreView Instance;
	
	[SerializeField]
	MenuViewButton myMenuViewButton;
	
	[SerializeField]
	GameObject myViewRoot;
	
	[SerializeField]
	UIScrollView scrollView;
	
	[SerializeField]
	UIGrid grid;
	
	[SerializeField]
	GameObject restoreCard;
	[SerializeField]
	GameObject coinsForAdsCard;
	[SerializeField]
	GameObject getFullVersionCard;
	
	[SerializeField]
	GameObject codeRedeemCard;
	
	[SerializeField]
	GameObject floatingStoreBackground;
	
	[SerializeField]
	List<UIWidget> scrollFillers;
	
	GameObject coinPackPrefab;
	
	/// <summary>
	/// Relies on initialize having set Instance; it clicks this view's menu button in code.
	/// </summary>
	public static void forceEnterStoreViewInMenu()
	{
		Instance.myMenuViewButton.UI_OnClick();
	}
	
	#region scroll grid filler
	
	[ContextMenu("Fill UIGrid: Create Filler Widgets.")]
	void createScrollFill()
	{
		ensureScrollFill(true);
	}
	
	[ContextMenu("Debug UIGrid: total height of widgets.")]
	void debugScrollFill()
	{
		ensureScrollFill(false);
	}
	
	/// <summary>
	/// Sums the heights of the grid's child widgets and compares them with the panel height, e.g. a
	/// 1000-high view holding three 200-high cards leaves 400. The shortfall is only logged unless
	/// _createFillers is set, which first destroys the old fillers so repeated runs don't stack
	/// them.
	/// </summary>
	void ensureScrollFill(bool _createFillers)
	{
		if(_createFillers)
			destroyFillers();
		
		float viewHeight=0f;
			
		// Falls back to a UIPanel on the scroll view's own object when its panel reference is not
		// set.
		if(scrollView.panel == null)
		{
			viewHeight = scrollView.GetComponent<UIPanel>().height;
		}
		else
		{
			viewHeight = scrollView.panel.height;
		}
		
		float allChildWidgetsTotalHeight = 0f;
		
		List<Transform> children = grid.GetChildList();
		
		int count = children.Count;
		
		for(int i=count-1; i >= 0; i--)
		{
			Transform child = children[i];
			
			UIWidget widget = child.GetComponent<UIWidget>();
			if(widget != null)
			{
				allChildWidgetsTotalHeight += widget.height;
			}
		}
		
		Debug.Log(count + " UIWidgets, allChildWidgetsTotalHeight: " + allChildWidgetsTotalHeight + " in scrollView of " + viewHeight);
		
		float unfilledViewHeight = viewHeight-allChildWidgetsTotalHeight;
		
		if(unfilledViewHeight > 0f)
		{
			Debug.Log("Need filler of height: " + unfilledViewHeight);
			
			if(_createFillers)
			{
				createFillers(unfilledViewHeight);
			}
		}
	}
	
	/// <summary>
	/// Adds fillers no taller than one grid cell, recursing on the remainder; e.g. 400 unfilled
	/// with cellHeight 150 gives fillers of 150, 150 and 100. Each height is floored to a whole
	/// number.
	/// </summary>
	void createFillers(float _unfilledHeightInView)
	{
		
		Debug.Log("_unfilledHeightInView: " + _unfilledHeightInView);
		Debug.Log("grid.cellHeight: " + grid.cellHeight);
		
		if(_unfilledHeightInView<=0f)
			return;
		
		float overflow = 0f;
		
		if(_unfilledHeightInView > grid.cellHeight)
		{
			Debug.Log("_unfilledHeightInView > grid.cellHeight");
			overflow = _unfilledHeightInView - grid.cellHeight;
			_unfilledHeightInView = grid.cellHeight;
		}

		UIWidget filler = NGUITools.AddChild<UIWidget>(grid.gameObject);
		filler.height = Mathf.FloorToInt(_unfilledHeightInView);
		PreferredSortingPosition pref = filler.gameObject.AddComponent<PreferredSortingPosition>();
		// The lowest possible value, so customCardSort places fillers after every card.
		pref.valueInt = int.MinValue;
		scrollFillers.Add(filler);
		
		Debug.Log("overflow: " + overflow);
		if(overflow > 0f)
		{
			createFillers(overflow);
			grid.Reposition();
			scrollView.ResetPosition();
		}
	}
	
	[ContextMenu("Destroy Scroll Fillers")]
	void destroyFillers()
	{
		if(scrollFillers != null)
		{
			for(int i=scrollFillers.Count-1; i>-1; i--)
			{
				// Destroy is deferred while playing; in edit mode only DestroyImmediate removes
				// the object.
				if(Application.isPlaying)
					Destroy(scrollFillers[i].gameObject);
				else
					DestroyImmediate(scrollFillers[i].gameObject);
			}
			scrollFillers.Clear();
		}
	}
	
	#endregion
	
	public static void initialize(StoreView _instance)
	{
		Instance = _instance;
		
		// Each handler is removed before being added, so calling initialize again leaves one
		// subscription per event.
		MenuViewButton.pressedEvent -= Instance.checkMenuButtonPress;
		MenuViewButton.pressedEvent += Instance.checkMenuButtonPress;
		
		ValvorioUnibillStore.productsReadyEvent -= Instance.loadProducts;
		ValvorioUnibillStore.productsReadyEvent += Instance.loadProducts;
		
		MainMenu.enterMenu -= Instance.show;
		MainMenu.enterMenu += Instance.show;
		
		MainMenu.exitMenu -= Instance.hide;
		MainMenu.exitMenu += Instance.hide;
		
		GameVersion.versionChangedEvent -= Instance.onVersionChange;
		GameVersion.versionChangedEvent += Instance.onVersionChange;
		
		// Custom sorting makes the grid order its children with customCardSort.
		Instance.grid.onCustomSort = new System.Comparison<Transform>(customCardSort);
		Instance.grid.sorting = UIGrid.Sorting.Custom;
		
		Instance.initializeStaticCards();
		
		StarWallet.requestShop -= Instance.showFloating;
		StarWallet.requestShop += Instance.showFloating;
	}
	
	[ContextMenu("Initialize static cards")]
	void initializeStaticCards()
	{
		// Reuses a coins-for-ads card already under this view rather than creating a second one.
		if(Instance.coinsForAdsCard == null)
		{
			CoinsForAdsCard existing = gameObject.GetComponentInChildren<CoinsForAdsCard>();
			if(existing == null)
			{
				Instance.coinsForAdsCard = CoinsForAdsCard.create(Instance.grid.gameObject).gameObject;
			}
			else
			{
				coinsForAdsCard = existing.gameObject;
			}
		}
	}
	
	void onVersionChange()
	{
		// Once paid, the handler unsubscribes itself, and the unlock card, if present, is removed
		// from the grid and destroyed.
		if(GameVersion.type == GameVersion.Type.Paid)
		{
			// hide
			GameVersion.versionChangedEvent -= onVersionChange;
			
			if(getFullVersionCard != null)
			{
				grid.RemoveChild(getFullVersionCard.transform);
				Destroy(getFullVersionCard.gameObject);
				getFullVersionCard = null;
			}
		}
	}
	
	void OnDestroy()
	{
		StarWallet.requestShop -= showFloating;
		MenuViewButton.pressedEvent -= checkMenuButtonPress;
		ValvorioUnibillStore.productsReadyEvent -= loadProducts;
		MainMenu.enterMenu -= show;
		MainMenu.exitMenu -= hide;
		GameVersion.versionChangedEvent -= onVersionChange;
	}
	
	/// <summary>
	/// Reacts only to the button that owns this view's root; while loading keeps failing, the
	/// not-ready dialog appears on each open.
	/// </summary>
	void checkMenuButtonPress(MenuViewButton _button)
	{
		if(_button.menuViewRoot == myViewRoot)
		{
			loadProducts();
			if(!hasLoadedProducts)
			{
				showStoreFailedDialog();
			}
		}
	}
	
	public static void showStoreFailedDialog()
	{
		ValvorioDialogNote note = new ValvorioDialogNote("UI-Icon-Check");
		note.show("STORE NOT READY", "Please check your Internet connection and re-open store tab later.");
	}
	
	bool hasLoadedProducts;
	/// <summary>
	/// Builds cards at most once: hasLoadedProducts is set only when the list was non-empty, so a
	/// null or empty list leaves loading to be tried again later. Products are walked last to
	/// first, and the custom sort decides the final order.
	/// </summary>
	void loadProducts()
	{
		if(hasLoadedProducts) return;
		
		scrollView.ResetPosition();
		
		List<ValvorioProduct> products = ValvorioUnibillStore.productsAvailable;
		if(products == null)
			return;
		ValvorioProduct p;
		int c = products.Count;
		for(int i = c-1; i > -1; i--)
		{
			p = products[i];
			if(p is ValvorioProduct.CoinPack)
			{
				CoinPackCard card = loadCoinPackCard((ValvorioProduct.CoinPack) p);
				grid.AddChild(card.transform);
			}
			else if(GameVersion.type == GameVersion.Type.Free && p is ValvorioProduct.UnlockPack)
			{
				UnlockFeatureCard card = UnlockFeatureCard.create((ValvorioProduct.UnlockPack) p, grid.gameObject);
				getFullVersionCard = card.gameObject;
				grid.AddChild(card.transform);
			}
		}
		
		grid.Reposition();
		scrollView.ResetPosition();
		
		if(c>0)
		{
			hasLoadedProducts = true;
		}
	}
	
	/// <summary>
	/// Higher valueInt sorts first and equal values compare as 0; every grid child needs a
	/// PreferredSortingPosition for the comparison to run.
	/// </summary>
	static int customCardSort(Transform _a, Transform _b)
	{
		PreferredSortingPosition a = _a.GetComponent<PreferredSortingPosition>();
		PreferredSortingPosition b = _b.GetComponent<PreferredSortingPosition>();
		
		if(a.valueInt > b.valueInt)
			return -1;
		
		if(a.valueInt < b.valueInt)
			return 1;
		
		return 0;
	}
	
	CoinPackCard loadCoinPackCard(ValvorioProduct.CoinPack _pack)
	{
		CoinPackCard card = CoinPackCard.create(_pack, grid.gameObject);
		return card;
	}
	
	void showFloating()
	{
		show();
		
		loadProducts();
		if(!hasLoadedProducts)
		{
			showStoreFailedDialog();
		}

		NGUITools.SetActive(floatingStoreBackground, true);
		// An x of 0 puts the root in view; hideFloating parks it at -2000.
		myViewRoot.transform.setLocalX(0);
	}
	
	void hideFloating()
	{
		hide();
		
		NGUITools.SetActive(floatingStoreBackground, false);
		myViewRoot.transform.setLocalX(-2000);
	}
	
	void show()
	{
		NGUITools.SetActive(myViewRoot, true);
	}
	
	void hide()
	{
		NGUITools.SetActive(myViewRoot, false);
	}
	
	public void UI_hideFloatingUI()
	{
		hideFloating();
	}
	
}
