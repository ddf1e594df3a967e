using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// 경험치 종류 스크립트
public class EatObject : MonoBehaviour 
{
	public ObscuredInt maxExpPoint = 0;
	public ObscuredInt expPoint = 0;
	public ObscuredInt getPoint; // 한번 먹을때 얻는 경험치
	public int eatCount = 10; // 하나의 풀을 몇번에 걸쳐 먹는지
	public bool isGrassEater;

	private PhotonView pv;

	void Awake()
	{
		expPoint = maxExpPoint;
		// Share per bite, truncated to int: max 95 with eatCount 10 gives 9, so it takes 11 bites.
		getPoint = (int)(maxExpPoint * (1.0f / eatCount));

		try
		{
			pv = GetComponent<PhotonView>();
		}
		catch {}
	}

	// 경험치를 먹으면 
	public int GetPoint()
	{
		// 네트워크에 연결 되어 있는경룡 RPC실행
		if(pv)
		{
			// Online, only the owner applies the deduction; the caller still receives getPoint
			// right away.
			pv.RPC("NGetPoint", pv.owner, null);
		}
		// 아니라면 혼자 오프라인 처리
		else
		{
			expPoint -= getPoint;
			if(expPoint <= 0)
				Destroy(gameObject);
		}
		return getPoint;
	}

	// 게스트가 호출 싱크 작업
	[PunRPC]
	public void NGetPoint()
	{
		expPoint -= getPoint;
		if(expPoint <= 0)
			PhotonNetwork.Destroy(gameObject);
	}

	// 풀뜯는 벌레가 먹었을때 
	public void GetBugOnPoint()
	{
		// 2배씩 빨리 줄어든다
		expPoint -= getPoint * 2;
		// 파괴시 네트워크 오브젝트이므로 마스터 클라이언트에게 파괴 통보
		if(expPoint <= 0)
		{
			pv.RPC("RagdollDestroy", PhotonTargets.MasterClient, null);

		}
	}
}
