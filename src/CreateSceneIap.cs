/*
 * Shows the prices of lockable animals and records their purchase. One second after start,
 * OnBillerReady asks IAPManager to set prices. It then copies IAPManager's price texts into
 * label_price and blanks the label of each animal already unlocked in CreateManager. OnBuyAnimal
 * stores the chosen animal index and the object to notify, then passes a product number to
 * IAPManager.OnAnimalBuy. onPurchased relies on those stored values, so OnBuyAnimal has to run
 * before it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CreateSceneIap : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null once this object is gone.
	/// </summary>
	public static CreateSceneIap instance;

	int selectedItemIndex;

	/// <summary>
	/// Stays -1 until OnBuyAnimal runs; onPurchased uses whatever value was stored last.
	/// </summary>
	public int selNum=-1;

	//Inpector에서 위치 바뀜 개인별 잘 확인
	public UILabel[] label_price;

	public UILabel testLabel;
	public int tInt;

	public GameObject tempGameObj;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}
		
	System.Collections.IEnumerator Start()
	{
		// OnBillerReady runs only once, one second after start; prices are not read again later.
		yield return new WaitForSeconds (1f);
		OnBillerReady ();
	}

	void OnBillerReady() {
		IAPManager.instance.OnSetPrice();

		// Label i shows priceLabels[i+7], so priceLabels needs at least label_price.Length + 7
		// entries.
		for (int i = 0; i < label_price.Length; i++) {
			label_price [i].text = IAPManager.instance.priceLabels [i+7];
		}

		// Labels 0–12 belong to animals 4–9 and then 13–19, in that order; a single space hides
		// the price of an animal that is already unlocked (for example, label 6 for animal 13).
		if (CreateManager.instance.unRockAnimal [4])
			label_price [0].text = " ";
		if (CreateManager.instance.unRockAnimal [5])
			label_price [1].text = " ";
		if (CreateManager.instance.unRockAnimal [6])
			label_price [2].text = " ";
		if (CreateManager.instance.unRockAnimal [7])
			label_price [3].text = " ";
		if (CreateManager.instance.unRockAnimal [8])
			label_price [4].text = " ";
		if (CreateManager.instance.unRockAnimal [9])
			label_price [5].text = " ";

		if (CreateManager.instance.unRockAnimal [13])
			label_price [6].text = " ";
		if (CreateManager.instance.unRockAnimal [14])
			label_price [7].text = " ";
		if (CreateManager.instance.unRockAnimal [15])
			label_price [8].text = " ";
		if (CreateManager.instance.unRockAnimal [16])
			label_price [9].text = " ";
		if (CreateManager.instance.unRockAnimal [17])
			label_price [10].text = " ";
		if (CreateManager.instance.unRockAnimal [18])
			label_price [11].text = " ";
		if (CreateManager.instance.unRockAnimal [19])
			label_price [12].text = " ";
	}

	public void onPurchased()
	{
        Debug.Log("ININ?");

		// The key joins the prefix and the animal index, for example "AnimalBuy13".
		ObscuredPrefs.SetBool ("AnimalBuy" + selNum, true);

		if (selNum == 4)
			label_price [0].text = " ";
		else if (selNum == 5)
			label_price [1].text = " ";
		else if (selNum == 6)
			label_price [2].text = " ";
		else if (selNum == 7)
			label_price [3].text = " ";
		else if (selNum == 8)
			label_price [4].text = " ";
		else if (selNum == 9)
			label_price [5].text = " ";
		else if (selNum == 13)
			label_price [6].text = " ";
		else if (selNum == 14)
			label_price [7].text = " ";
		else if (selNum == 15)
			label_price [8].text = " ";
		else if (selNum == 16)
			label_price [9].text = " ";
		else if (selNum == 17)
			label_price [10].text = " ";
		else if (selNum == 18)
			label_price [11].text = " ";
		else if (selNum == 19)
			label_price [12].text = " ";
		

		CreateManager.instance.unRockAnimal [selNum] = true;

		// DontRequireReceiver means no error is raised if the stored object has no SetColor
		// method.
		tempGameObj.SendMessage ("SetColor", SendMessageOptions.DontRequireReceiver);

	}

	public void OnBuyAnimal(int bIndex, GameObject tobj){
		selNum = bIndex;
		tempGameObj = tobj;
		// Animals 4–9 map to products 7–12 and animals 13–19 keep their own number, which matches
		// the price index on their label: animal 5 gives tInt 8, shown on label 1 as
		// priceLabels[8]. Any other index leaves tInt at its previous value.
		if(selNum==4)
			tInt = 7;
		else if(selNum==5)
			tInt = 8;
		else if(selNum==6)
			tInt = 9;
		else if(selNum==7)
			tInt=10;
		else if(selNum==8)
			tInt=11;
		else if(selNum==9)
			tInt = 12;
		else if(selNum==13)
			tInt = 13;
		else if(selNum==14)
			tInt=14;
		else if(selNum==15)
			tInt=15;
		else if(selNum==16)
			tInt=16;
		else if(selNum==17)
			tInt=17;
		else if(selNum==18)
			tInt=18;
		else if(selNum==19)
			tInt = 19;

		IAPManager.instance.OnAnimalBuy (tInt);
	}
}
