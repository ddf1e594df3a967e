/*
 * Builds the lobby preview of the character saved in one slot. Start reads the slot's level,
 * animal code and sex from ObscuredPrefs, loads the matching prefab from Resources under the
 * spawner and shows viewQuad, or hides viewQuad when the slot is empty. DeleteAnimal removes the
 * preview only for the lobby's selected slot.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LobbyAnimalSpwan : MonoBehaviour {
	
	public int animalCode;
	
	public int slot;		// 어느슬롯인지(자기꺼만 지워줘야하니까)
	
	GameObject animalObj;
	
	public GameObject viewQuad;
	
	void Start () {
		// A level above zero marks a saved character; keys are suffixed with the slot, so slot 2
		// reads "PlayerLevel2".
		if(ObscuredPrefs.GetInt("PlayerLevel"+slot) > 0)
		{
			// This default means any code without a branch below, such as 15 or 30, shows the
			// crocodile.
			string animalPath = "LobbyAnimal/Crocodile";
			int animalCode =  ObscuredPrefs.GetInt("AnimalCode"+slot);
			if(animalCode < 20)
			{
				if(animalCode == 0){animalPath = "LobbyAnimal/Rhino";}
				else if(animalCode == 1){
					// Sex 0 picks the _M prefab and any other value the _W one; code 21 with sex 1
					// loads "LobbyAnimal/Lion_W".
					if(ObscuredPrefs.GetInt("PlayerSex"+slot) == 0){
						animalPath = "LobbyAnimal/Moose_M";}
					else{
						animalPath = "LobbyAnimal/Moose_W";}
					}
				else if(animalCode == 2){animalPath = "LobbyAnimal/Gorilla";}
				else if(animalCode == 3){animalPath = "LobbyAnimal/Elephant";}
				else if(animalCode == 4){animalPath = "LobbyAnimal/Buffalo";}
				else if(animalCode == 5){animalPath = "LobbyAnimal/Giraffe";}

				else if(animalCode == 6){animalPath = "LobbyAnimal/Camel";}
				else if(animalCode == 7){
					if(ObscuredPrefs.GetInt("PlayerSex"+slot) == 0){
						animalPath = "LobbyAnimal/Deer_M";}
					else{
						animalPath = "LobbyAnimal/Deer_W";	}
					}
				else if(animalCode == 8){animalPath = "LobbyAnimal/Zebra";}
				else if(animalCode == 9){animalPath = "LobbyAnimal/Gazelle";}
				else if(animalCode == 10) {
					if(ObscuredPrefs.GetInt("PlayerSex"+slot) == 0){
						animalPath = "LobbyAnimal/Boar_M";}
					else{
						animalPath = "LobbyAnimal/Boar_W";}
					}
				else if(animalCode == 11){animalPath = "LobbyAnimal/Hippo";}
			}
			else
			{
				if(animalCode == 20){animalPath = "LobbyAnimal/Bear";}
				else if(animalCode == 21){
					if(ObscuredPrefs.GetInt("PlayerSex"+slot) == 0){
						animalPath = "LobbyAnimal/Lion_M";}
					else{
						animalPath = "LobbyAnimal/Lion_W";}
					}
				else if(animalCode == 22){animalPath = "LobbyAnimal/Cheetah";}
				else if(animalCode == 23){animalPath = "LobbyAnimal/Tiger";}
				else if(animalCode == 24){animalPath = "LobbyAnimal/Fox";}
				else if(animalCode == 25){animalPath = "LobbyAnimal/Wolf";}
				else if(animalCode == 26){animalPath = "LobbyAnimal/Hyena";}
				else if(animalCode == 27){animalPath = "LobbyAnimal/Crocodile";}
				else if(animalCode == 99){animalPath = "LobbyAnimal/aa";}
			}
			
			animalObj = (GameObject)Instantiate(Resources.Load(animalPath), transform.position, Quaternion.identity);
			// Parenting keeps the model placed and turned with the spawner.
			animalObj.transform.parent = transform;
			animalObj.transform.localRotation = Quaternion.identity;	//. 셋팅한 대비 정면으로
			
			viewQuad.SetActive(true);
		}
		else
		{
			viewQuad.SetActive(false);
		}
	}
	
	
	public void DeleteAnimal()
	{
		// The check lets only the spawner of the selected slot remove its model; animalObj stays
		// null when Start loaded nothing.
		if(slot == LobbyManager.instance.slotIndex)
		{
			Destroy(animalObj);
		}
	}

}
