/*
 * Runs the ship selection menu. It loads the coin balance and the last chosen item from ES2, marks
 * the chosen item with a tick object and a frame, and lets coins be spent to unlock items. The
 * Select0 to Select7 handlers set currentlySelectedIndex and call SelectItem, and UnlockItem works
 * on whichever index was selected last. The balance and the selection are saved to ES2 on each
 * change, and the ad-removal purchase is started through GameBillingManagerExample.
 */
using UnityEngine;
public class UnlockManager : MonoBehaviour
{ 
	public static UnlockManager instance;
    public int currentCoins;
    public GameObject[] ItemsToUnlock;
    public GameObject currentnameText;
    public GameObject currentCostText;
    public GameObject currentlySelectedItemFrame;
    public int currentlySelectedIndex;
    public GameObject totalPointsTextUnlockMenu;
    public GameObject totalPointsTextGameOverMenu;
	public GameObject currentPointsGameOverMenu;
    public GameObject latestUnlockTickObject;
    public int latestUnlockedModel;
    public GameObject unlockButton;
	public Canvas Purchase_Canvas;
	public bool my = false;
    // Use this for initialization
    void Start()
    {
		// The static instance is set only here, so it is null until Start has run.
		instance = this;
		Purchase_Canvas.enabled = false;
		if (ES2.Exists("currentCoins")){
			currentCoins = ES2.Load<int>("currentCoins");
		}else{
			currentCoins = 0;
		}
        if (ES2.Exists("currentlySelectedIndex"))
        {
            currentlySelectedIndex = ES2.Load<int>("currentlySelectedIndex");
            // Translate moves the tick from the item's position by (15, 15, -15) in the tick's own
            // local space; the same offset is used wherever the tick is placed.
            latestUnlockTickObject.transform.position = ItemsToUnlock[currentlySelectedIndex].transform.position;
            latestUnlockTickObject.transform.Translate(15f,15f, -15f);
        }
        else
        {
            latestUnlockTickObject.transform.position = ItemsToUnlock[0].transform.position;
            currentlySelectedIndex = 0;

        }
        latestUnlockedModel = currentlySelectedIndex;

        // Needs at least eight entries in ItemsToUnlock. The first eight are all marked unlocked,
        // so SelectItem takes its unlocked branch for them.
        for (int i = 0; i < 8;i++){
            ItemsToUnlock[i].GetComponent<ItemUnlock>().HideLock();
            ItemsToUnlock[i].GetComponent<ItemUnlock>().statusUnlocked = true;
        }
            
        
        SelectItem(currentlySelectedIndex);
    }
	void Enter(){
		SelectItem(currentlySelectedIndex);
		// SendMessage reaches any method named EnteringBuyShips on components of the object named
		// "AddsManger"; jAddsReader's version calls HideBanner.
		GameObject.Find("AddsManger").SendMessage("EnteringBuyShips");
	}
	void RemoveADS(){
		SelectItem(currentlySelectedIndex);
		Debug.Log ("opoppo");
		Purchase_Canvas.enabled = true;
	}
	public void Purchase_Close(){
		Purchase_Canvas.enabled = false;
	}
    private void SetGameOverPoints(int totalCoins)
    {
        // totalCoins is the amount earned in the round. For example, 1200 added to a balance of
        // 3000 shows 1200 and "My Points: 4200".
        currentCoins += totalCoins;
        ES2.Save(currentCoins, "currentCoins");
        currentPointsGameOverMenu.GetComponent<SpriteText>().Text = totalCoins.ToString();
        totalPointsTextGameOverMenu.GetComponent<SpriteText>().Text = "My Points: " + currentCoins.ToString();
    }
    public void AddMorePoints()
    {
        currentCoins+=5000;
        totalPointsTextUnlockMenu.GetComponent<SpriteText>().Text = "My Points: " + currentCoins.ToString();
        ES2.Save(currentCoins, "currentCoins");
    }
    public void SelectItem(int id)
    {

        for (int i = 0; i < ItemsToUnlock.Length; i++)
        {
            ItemsToUnlock[i].GetComponent<ItemUnlock>().statusSelected = false;
        }
        // Exactly one item ends up with statusSelected set.
        ItemsToUnlock[id].GetComponent<ItemUnlock>().statusSelected = true;
        currentnameText.GetComponent<SpriteText>().Text = ItemsToUnlock[id].name;
        currentlySelectedItemFrame.transform.position = ItemsToUnlock[id].transform.position;
        if (ItemsToUnlock[id].GetComponent<ItemUnlock>().statusUnlocked)
        {
            latestUnlockTickObject.transform.position = ItemsToUnlock[id].transform.position;
            latestUnlockTickObject.transform.Translate(15f,15f, -15f);
            latestUnlockedModel = id;
            // Only unlocked items are saved as the selection. A locked pick shows the unlock
            // button and leaves the saved index unchanged.
            ES2.Save(id, "currentlySelectedIndex");
        }
        else
        {
            unlockButton.SetActive(true);
        }
    }

    private void UnlockItem()
    {
        // The balance must be strictly greater than the cost, so 500 coins cannot buy an item
        // costing 500.
        if (currentCoins > ItemsToUnlock[currentlySelectedIndex].GetComponent<ItemUnlock>().costCoins)
        {
			ItemsToUnlock[currentlySelectedIndex].GetComponent<ItemUnlock>().statusUnlocked = true;
            ItemsToUnlock[currentlySelectedIndex].GetComponent<ItemUnlock>().statusSelected = true;

			currentCoins -= ItemsToUnlock [currentlySelectedIndex].GetComponent<ItemUnlock> ().costCoins;
			ES2.Save (currentCoins, "currentCoins");
			// Stores a per-item flag under a key built from the index, for example "Item3" for
			// index 3.
			ES2.Save (true, "Item" + currentlySelectedIndex.ToString());

			totalPointsTextUnlockMenu.GetComponent<SpriteText> ().Text = "My Points: " + currentCoins.ToString ();
            Debug.Log("selected item ");
            Debug.Log(currentlySelectedIndex);
            ItemsToUnlock[currentlySelectedIndex].GetComponent<ItemUnlock>().HideLock();
            
            latestUnlockTickObject.transform.position = ItemsToUnlock[currentlySelectedIndex].transform.position;
            latestUnlockTickObject.transform.Translate(15, 15, -15);
            latestUnlockedModel = currentlySelectedIndex;
            ES2.Save(currentlySelectedIndex, "currentlySelectedIndex");
            unlockButton.SetActive(false);
        }
        else
        {
            Debug.Log("notenoughpoints");
        }


    }
    public void Select0()
    {
        currentlySelectedIndex = 0;
        SelectItem(currentlySelectedIndex);

    }
    public void Select1()
    {
        currentlySelectedIndex = 1;
        SelectItem(currentlySelectedIndex);
    }
    public void Select2()
    {
        currentlySelectedIndex = 2;
        SelectItem(currentlySelectedIndex);
    }
    public void Select3()
    {
        currentlySelectedIndex = 3;
        SelectItem(currentlySelectedIndex);
    }
    public void Select4()
    {
        currentlySelectedIndex = 4;
        SelectItem(currentlySelectedIndex);
    }
    public void Select5()
    {
        currentlySelectedIndex = 5;
        SelectItem(currentlySelectedIndex);
    }
    public void Select6()
    {
        currentlySelectedIndex = 6;
        SelectItem(currentlySelectedIndex);
    }
	public void Select7()
	{
		currentlySelectedIndex = 7;
		SelectItem(currentlySelectedIndex);
	}
	public void purchaseBtn_Click() { 
		Debug.Log("purchaseBtn_Click");
		GameBillingManagerExample.init (); 
		
		// purchase runs one second later, after init has been called.
		Invoke("purchase",1f); 
	}
	void purchase() { 
		Debug.Log("purchaseed");
		GameBillingManagerExample.purchase("add.free.new.tunnels"); 
		Purchase_Canvas.enabled = false;
	}

}
