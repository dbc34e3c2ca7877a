/*
 * Builds a scrolling list of food rows from the AnimalManager's food list, adding one row per
 * frame in a coroutine, and deactivates rows far from the visible scroll position. Load starts the
 * build once and marks the catalog loaded. OnEnable resumes the build if the object was disabled
 * before it finished. fdList holds the built rows so that ingredient counts and the selected food
 * can later be refreshed on each of them. The other public methods switch to the ingredient view
 * or the market, and run the Animator move-in and move-out clips.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class FoodCatalogMenu : MonoBehaviour {
	public RectTransform scrollPanel ;
	AnimalManager animalMgr;
	public RectTransform foodView ;
	public RectTransform ingrView ;
	public RectTransform marketView ;
	ArrayList fdList ;
	public GameObject tutorial ;
	Animator transAnimator ;
	public GameObject resultUI ;
	public GameObject loading ;
	bool loadingComplete=false ;
	bool loaded=false ;
	public GameObject bgObj1 ;
	public GameObject bgObj2 ;
	Sprite sp1 ;
	Sprite sp2 ;
	public bool optimize=true ;
	void Awake () {
		transAnimator=GetComponent<Animator>() ;
		animalMgr=GameObject.Find("AnimalManager").GetComponent<AnimalManager>() ;
		if(fdList==null){
			fdList = new ArrayList() ;
		}
	}
	void OnEnable () {
		// Leaving the menu stops LoadCatalog; coming back builds the rows still missing.
		if(loaded && !loadingComplete){
			StartCoroutine(LoadCatalog()) ;
		}
	}
	// Use this for initialization
	void Start () {
		sp1=bgObj1.GetComponent<SpriteRenderer>().sprite ;
		sp2=bgObj2.GetComponent<SpriteRenderer>().sprite ;
	}
	
	// Update is called once per frame
	void Update () {
		// Culling runs only after Load. For example, with the panel at y=500, posscroll is -500,
		// so only rows whose y lies between -1500 and -400 stay active.
		if(optimize && loaded){
			float posscroll=-scrollPanel.anchoredPosition.y ;
			
			foreach(Transform child in scrollPanel.transform){
				float curc = child.GetComponent<RectTransform>().anchoredPosition.y ;
				if(curc<posscroll-1000f || curc>posscroll+100f){
					if(child.gameObject.activeSelf){
						child.gameObject.SetActive(false) ;
					}
				}else{
					if(!child.gameObject.activeSelf){
						child.gameObject.SetActive(true) ;
					}
				}
			}
		}
	}
	
	public void ClickBack(){
		MoveOut();
	}
	
	public IEnumerator LoadCatalog(){
		animalMgr=GameObject.Find("AnimalManager").GetComponent<AnimalManager>() ;
		if(fdList==null){
			fdList = new ArrayList() ;
		}
		
		RectTransform cavtrans = GameObject.Find("Canvas").GetComponent<RectTransform>() ;
		float height=cavtrans.rect.height ;
		// 1136 is the reference canvas height, so a shorter canvas gives a positive hdelta and
		// more trailing space: a height of 1036 gives hdelta 100 and trail 110.
		float hdelta=1136-height ;
		int selectedAnim=PlayerPrefs.GetInt("firstfoodindex") ;
		float trail=60f+hdelta*0.5f ;
		// Each row takes 210 units, and the panel height adds trail once more on top of
		// totalLength.
		float totalLength = 210*animalMgr.foodList.Length+trail ;
		scrollPanel.sizeDelta = new Vector2(640,totalLength+trail) ;
		// With 3 foods, trail 60 and no built rows, totalLength is 690, so the first row sits at
		// 345-105+30=270, followed by 60 and -150. Subtracting 210 per existing row resumes at the
		// next free slot.
		float posy = totalLength*0.5f-105+trail*0.5f-210*fdList.Count ;
		int totalAmount = animalMgr.foodList.Length ;
		IngrManager ingrMgr=GameObject.Find("IngredientManager").GetComponent<IngrManager>() ;
		// Rows already built, before the menu was left mid-load, are kept and the rest follow them.
		for(int i=fdList.Count;i<totalAmount;i++){
			FoodInfo info=animalMgr.foodList[i] ;
			// The spawn position is replaced by localPosition once the row is parented to the
			// panel.
			GameObject fd = (GameObject)Instantiate(Resources.Load("FoodDisplay"),new Vector3(0,420,0),Quaternion.identity) ;
			fd.transform.SetParent(scrollPanel.transform) ;
			fd.transform.localPosition = new Vector3(-20,posy,0) ;
			fd.transform.localScale = new Vector3(1,1,1) ;
			FoodDisplay pFD = fd.GetComponent<FoodDisplay>() ;
			pFD.ingrMgr=ingrMgr ;
			pFD.sp1=sp1 ;
			pFD.sp2=sp2 ;
			pFD.SetupInfo(info) ;
			bool selected = info.foodid == selectedAnim ;
			pFD.SetSelected(selected) ;
			pFD.parentMenu=this ;
			fdList.Add(pFD) ;
			posy-=210 ;
			// Yielding after each row spreads instantiation over frames and lets Update cull rows
			// while the build runs.
			yield return null ;
		}
		// Only set once every row exists, which lets UpdateIngrCount start refreshing rows.
		loadingComplete=true ;
		loading.SetActive(false) ;
	}
	
	/// <summary>
	/// Shows the loading indicator while the build is unfinished without starting a new build.
	/// </summary>
	public void PseudoLoad(){
		if(!loadingComplete){
			loading.SetActive(true) ;
		}
	}
	public void Load(){
		// After the first call Load does nothing, even if the build was interrupted; OnEnable
		// handles resuming.
		if(loaded)
			return ;
		if(loadingComplete){
			return ;
		}
		
		loading.SetActive(true) ;
		StartCoroutine(LoadCatalog()) ;
		Vector3 pos = scrollPanel.gameObject.transform.position ;
		pos.y = -900 ;
		scrollPanel.gameObject.transform.position = pos ;
		loaded=true ;
	}
	
	public void AdjustPanel(){
		Vector3 pos = scrollPanel.gameObject.transform.position ;
		pos.y = -900 ;
		scrollPanel.gameObject.transform.position = pos ;
	}
	
	/// <summary>
	/// Builds every row in one call from the top slot, without giving rows the ingredient manager
	/// or the background sprites.
	/// </summary>
	void SetupFoodCatalog(){
		RectTransform cavtrans = GameObject.Find("Canvas").GetComponent<RectTransform>() ;
		float height=cavtrans.rect.height ;
		float hdelta=1136-height ;
		int selectedAnim=PlayerPrefs.GetInt("firstfoodindex") ;
		float trail=60f+hdelta*0.5f ;
		float totalLength = 210*animalMgr.foodList.Length+trail ;
		scrollPanel.sizeDelta = new Vector2(640,totalLength+trail) ;
		float posy = totalLength*0.5f-105+trail*0.5f ;
		for(int i=0;i<animalMgr.foodList.Length;i++){
			FoodInfo info=animalMgr.foodList[i] ;
			GameObject fd = (GameObject)Instantiate(Resources.Load("FoodDisplay"),new Vector3(0,420,0),Quaternion.identity) ;
			fd.transform.SetParent(scrollPanel.transform) ;
			fd.transform.localPosition = new Vector3(-20,posy,0) ;
			fd.transform.localScale = new Vector3(1,1,1) ;
			FoodDisplay pFD = fd.GetComponent<FoodDisplay>() ;
			pFD.SetupInfo(info) ;
			bool selected = info.foodid == selectedAnim ;
			pFD.SetSelected(selected) ;
			pFD.parentMenu=this ;
			fdList.Add(pFD) ;
			posy-=210 ;
		}
	}
	
	public void ClickIngrCatalog(){
		foodView.gameObject.SetActive(false) ;
		ingrView.gameObject.SetActive(true) ;
		ingrView.gameObject.GetComponent<IngrCatalogMenu>().Load() ;
	}
	
	public void ClickFoodCatalog(){
		foodView.gameObject.SetActive(true) ;
		ingrView.gameObject.SetActive(false) ;
		Load () ;
	}
	
	public void ClickMarket(){
		marketView.gameObject.SetActive(true) ;
		// The shop gets the ingredient catalog reference before it updates the gold total and
		// animates in.
		marketView.GetComponent<IngrShopMenu>().ingrCatalog = ingrView.gameObject.GetComponent<IngrCatalogMenu>() ;
		//call shop menu to update gold total
		marketView.GetComponent<IngrShopMenu>().UpdateGoldTotal() ;
		marketView.GetComponent<IngrShopMenu>().MoveIn() ;
	}
	
	public void UpdateIngrCount(){
		if(!loadingComplete)
			return ;
		if(fdList!=null){
			for(int i=0;i<fdList.Count;i++){
				(fdList[i] as FoodDisplay).UpdateIngrAmount() ;
			}
		}
	}
	
	void PrepareTutorial(){
		bool doTutorial=false ;
		// On the first run the key is stored as 1 and the tutorial shows once. Afterwards it shows
		// only if the stored value is 0.
		if(!PlayerPrefs.HasKey("tutorial2")){
			PlayerPrefs.SetInt("tutorial2",1) ;
			doTutorial=true ;
		}else{
			int tut=PlayerPrefs.GetInt("tutorial2") ;
			if(tut==0){
				doTutorial=true ;
			}
		}
		
		if(doTutorial){
			tutorial.SetActive(true) ;
		}
	}
	
	public void PressDismissTutorial(){
		PlayerPrefs.SetInt("tutorial2",1) ;
		tutorial.SetActive(false) ;
	}
	
	public void PressTutorial(){
		tutorial.SetActive(true) ;
		Tut2M tut = tutorial.GetComponent<Tut2M>() ;
		if(tut){
			tut.LocalizeTut2() ;
		}
	}
	
	public void PressAchievements(){
		PocketGameCenter pgc=GameObject.Find("PocketGameCenter").GetComponent<PocketGameCenter>() ;
		pgc.ShowLeaderBoard() ;
	}
	
	/// <summary>
	/// Only the row whose foodid matches is marked; rows built later take their selection from the
	/// stored firstfoodindex instead.
	/// </summary>
	public void UpdateSelected(int selectedId){
		if(fdList!=null){
			for(int i=0;i<fdList.Count;i++){
				FoodDisplay fdObj=fdList[i] as FoodDisplay ;
				bool selected=fdObj.food.foodid==selectedId ;
				fdObj.SetSelected(selected) ;
			}
		}
	}
	
	public void MoveIn(){
		transAnimator.Play("uimovein") ;
	}
	public void MoveOut(){
		// resultUI stays visible during the move-out clip and is hidden again by DoneMoveIn.
		if(resultUI!=null){
			resultUI.SetActive(true) ;
		}
		transAnimator.Play("uimoveout") ;
	}
	
	public void DoneMoveIn(){
		if(resultUI!=null){
			resultUI.SetActive(false) ;
		}
	}
	
	public void DoneMoveOut(){
		// Disabling the object stops a running LoadCatalog coroutine.
		gameObject.SetActive(false) ;
	}
}
