using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class HackCheck : MonoBehaviour 
{
	public long severPoint; 
	public bool end_flag;
	public bool Popup_Server_flag;

	private SceneChanger sceneChanger;
	private StatFormula statFormula;
	public GameObject openObj;
	
	void Awake()
	{
		sceneChanger = GetComponent<SceneChanger>();
		statFormula = GetComponent<StatFormula>();
	}

	void Start()
	{
		// Quits on any platform other than Android, iPhone or the macOS editor.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXEditor)
		{
			Application.Quit();
			return;
		}
		StartLoad();
	}

	public void StartLoad()
	{
		// 웹데이터 로딩
		StartCoroutine("StartLoadXML");
	}

	// 핵체크
	IEnumerator StartLoadXML()
	{
		//  이벤트 정보파일 로딩 함수
		string url = "http://www.gameserver.example/Wild_Animals_Online/Wild_Animals_Online_ServerInfo.xml";
		
		WWW www = new WWW(url);
		// www의 url 데이터를 가져오는 동안 대기
		yield return www;
		
		// 가져오기에 성공했다면
		if (www.error == null)
		{
			// www에서 가져온 데이터를 읽어온다.
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// No resolver, so external entities or DTDs in the downloaded XML are not fetched.
			doc.XmlResolver = null;
			// A parse failure is only logged; the empty document then has no FORCE_ONLINE nodes
			// and no check runs.
			try
			{
				doc.LoadXml(www.text.Trim());
			}
			catch(System.Exception e)
			{
				Debug.Log("StartLoadXML Error: " + e);
			}
			
			// xml노드 주어진 이름과 같은 모든 하위 요소가 리스트로 반환
			System.Xml.XmlNodeList nodes = doc.GetElementsByTagName("FORCE_ONLINE");
			
			// 현재의 XML 노드 트리에 대한 소유권
			foreach(System.Xml.XmlNode node in nodes)
			{
				// 노드 트리에서 자식 노드들
				
				// 자식노드들의 갯수만큼 반복
				foreach(System.Xml.XmlNode data in node.ChildNodes)
				{
					//자식 노드의 이름이 HACK_FREE_MAX_POINT 경우...
					if(data.Name == "HACK_FREE_MAX_POINT")
					{
						// 서버 체크 값 저장
						severPoint = System.Convert.ToInt64(data.InnerText);
						// A non-numeric value throws at the conversion above and ends the
						// coroutine before the scene starts.
						Debug.Log("server_combine: " + severPoint);

						// 현재 전투력을 게산한다
						int slot = ObscuredPrefs.GetInt("Slot");

						// Stats are stored per save slot as key name plus slot number; keys must
						// match the stored spelling exactly.
						int damageStat = ObscuredPrefs.GetInt("Stat_Damege" + slot);
						int skillDamageStat = ObscuredPrefs.GetInt("Stat_SkillDamege" + slot);
						int defenceStat = ObscuredPrefs.GetInt("Stat_Defance" + slot); 
						int speedStat = ObscuredPrefs.GetInt("Stat_Speed" + slot);
						int hpStat = ObscuredPrefs.GetInt("Stat_Hp" + slot);

						long playerPoint = 0;
						playerPoint += statFormula.GetHackCheck(damageStat, 0);
						playerPoint += statFormula.GetHackCheck(defenceStat, 1);
						playerPoint += statFormula.GetHackCheck(speedStat, 2);
						playerPoint += statFormula.GetHackCheck(hpStat, 3);
						playerPoint += statFormula.GetHackCheck(skillDamageStat, 4);

						// Flags only when the player's total exceeds the server limit; an account
						// with ManagerSetHeck equal to 1 is never flagged.
						if(severPoint < playerPoint)
						{
							if(ObscuredPrefs.GetInt("ManagerSetHeck") != 1)
							{
								ObscuredPrefs.SetInt("Heck", 1);
							}
						}
					}
				}
			}
		}
		// 가져오기에 실패했다면
		else
		{
			Debug.Log("ERROR: " + www.error);
		}

		// Reached after success, download error or a bad parse, so the scene starts in each of
		// those cases.
		sceneChanger.StartCoroutine(sceneChanger.DelayStart());
	}
}
