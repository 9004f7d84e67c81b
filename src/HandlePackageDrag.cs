/*
 * Draws a paged grid of item slots for one of several item arrays kept by PackageManager, and
 * turns mouse input on that grid into clicks, drags, stacking, swallowing, or drops onto a related
 * GUI. Init lays out a rectangle for every cell. SetAllPropsIndex picks the item array and builds
 * allPropsIndex, a flat list of array indexes or negative markers, which CreatePage slices into
 * curPagePropsIndex for the current page. DragCheck follows the press, hold and release of the
 * left button, and DragView draws the cells and handles their buttons; both read and write drag
 * state shared through Control.packageManager (MoveProps, SelectProps, StackSWeiZhi,
 * StackTWeiZhi). Textures loaded by the constructor are released by Free, and the same isSquare
 * value must hold at both ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//玩家处理拖动道具的类，是一个interface
//施放一个方法，传入包裹框坐标起始点，拖动范围，每行列单位个数，记录的总个数等参数，传入指向的道具数组，快捷栏用到此包裹
//提供一个创建当前包裹各物品框的方法每按一次左或右翻页按钮时调用
//记得打开包裹时初始化一个默认包裹designpackage,和warehouse，并指向相应数组,快捷栏未设定
//做些拖动检测方法，释放时刷新包裹物品框方法，可以重载创建方法
//打开包裹指向道具数组后调用此管理，设置包裹道具框位置，每画一次包裹，并判断拖动否，由包裹拖动handlestack管理
public class HandlePackageDrag
{
	/// <summary>
	/// When false, GUIEvent and ButtonEnvent still record the status type but then stop before
	/// acting, and SetFoucs(false) also clears any drag in progress.
	/// </summary>
	private bool isFoucs = true; // 是否获取焦点

	/// <summary>
	/// Compared with the PackageManager.iEnumPackage entries to pick the item array, and written to
	/// OperatingPackage or TargetPackage; HandleStack compares those against 1 and 2.
	/// </summary>
	private int iPackage; //道具放在哪个包裹
	/// <summary>
	/// Seconds the left button must be held before DragCheck tests whether a drag starts; a shorter
	/// press stays a click, which the invisible cell buttons in DragView handle.
	/// </summary>
	private float startmovespace = 0.15f; // 鼠标按下多久开始移动
	private IGUI selfGUI; // 所在的界面

	/// <summary>
	/// Cells per page; Init overwrites it with rowcount * colcount, so the 16 only holds until Init
	/// runs.
	/// </summary>
	private int PageCount = 16; // 一个包有几页

	private int rowcount = 4; // 包行数
	private int colcount = 4; // 包列数
	/// <summary>
	/// 0 shows the whole package (every slot, the locked slots and the unlock-row buttons); -1
	/// shows a list filtered by item type. SetAllPropsIndex sets it.
	/// </summary>
	private int iCurShowType; // 当前要显示的类型
	/// <summary>
	/// Holds the PackageManager array itself, not a copy, because arrays are reference types;
	/// changes made there show on the next draw, and icons loaded by DragView are stored on those
	/// same Props objects.
	/// </summary>
	private Props[] aCurProps; //实际要显示的包裹数据
	/// <summary>
	/// 1-based page number; CreatePage clamps it to maxPage.
	/// </summary>
	private int curPage = 1; // 当前第几页

	/// <summary>
	/// A value above 0 makes CheckEndMove pass drops that land outside every cell to
	/// RelationGUIDragEvent with this ID.
	/// </summary>
	private int iGUIID; // 若不是拖动到包裹，是拖动到GUI上会传GUI的ID;

	private int maxPage = 1;// 最大页数

	/// <summary>
	/// isstartmove is set once CheckStartMove accepts the press cell, ismoving follows it while the
	/// button stays down, and isendmove is raised on release so that CheckEndMove runs.
	/// </summary>
	private bool isstartmove; // 是否开始拖动
	private bool isendmove; // 是否结束拖动 
	private bool ismoving; // 是否正在移动
	private Vector2 mouseposition; // 鼠标坐标
	private Vector2 startposition; // 鼠标按下去的坐标
	/// <summary>
	/// Time accumulated while the button is held; reset to 0 on release.
	/// </summary>
	private float startmovedelay; //按下鼠标的持续时间
	private Rect[][] curPagePropsRects; //当前页道具rect
	private Rect[][] curPageNumRects;  //当前页道具数字的rect
	private Rect[][] curPageNameRects;  //当前页道具名字的rect
	
	//为方便显示加了个特殊值-1代表格子是空的，-2代表不能用-3表示那个道具未解锁
	private int[] allPropsIndex;  //显示所有道具的道具对应道具数组的index
	/// <summary>
	/// Rows and columns of the current page, holding either aCurProps indexes or the same negative
	/// markers as allPropsIndex.
	/// </summary>
	private int[][] curPagePropsIndex; //当前页每个道具的道具对应道具数组的index
	
	//记录已解锁的道具池条数
	private int lockLineCount = 0;
	//选中的准备解锁的道具池条数      
	private int selectLockLine = 0;



	//第一格道具rect，第一格数字rect，第一格名字rect，行距，列距
	private Rect firstFrameRect, firstFrameNumRect, firstFrameNameRect;	//数据存储
	private int percolumnspace;
	private int perrowspace;
	private float unitWidth; //道具框宽加上列距
	private float unitHeight; //道具框高加上行距
	//道具框总的范围rect
	private Rect wholeFrameRect;
	//左右翻页按钮rect和当前页数输出rect
	private Rect leftBtnRect, rightBtnRect, pageNumRect;

	//选中道具时背景上出现的特殊效果框
	private Rect moveToImgRect;

	/// <summary>
	/// Subtracted from every pointer reading in DragCheck before the point is compared with the
	/// cell rects.
	/// </summary>
	private int startpositionX;
	private int startpositionY;

	//鼠标拖放监听处理
	private RelationGUIDragEvent relationGUIDrageEvent;
	/// <summary>
	/// Source cell that DragView covers in gray while a drag is in progress; CheckStartMove sets it
	/// and Freeden or FreeSelf empties it.
	/// </summary>
	private Rect grayCoverRect;

	// 道具左下角的方位显示
	private bool isPagShowLevel = false;
	// 道具左下角的名字显示
	private bool isPagShowName = false;
	// 道具左下角的强化等级显示
	private bool isPagShowStreng = false;
	// 道具左下角的等级和名字显示
	private bool isPagShowNameLevel = false;

	// 是否允许拖拽
	private bool isPagAllowDrag = true;

	//是否是处理堆叠拖归位的，背包是拖归位
	private bool isPagProcessStack = true;

	//是否是处理吞噬拖归位的,武将仓库是拖归位
	private bool isPagProcessSwallow = true;

	/// <summary>
	/// Selects the square or the round texture set for every layer DragView draws, and decides
	/// which set the constructor, LoadUnitTextures and Free load or release.
	/// </summary>
	private bool isSquare = true;
	// 是否有材料
	private bool isHavePropsInBag;

	/// <summary>
	/// The constructor loads the shared textures with true; Free releases the same ones with false.
	/// The stack and swallow flags passed here are overwritten by SetCurPropsArray on every
	/// SetAllPropsIndex call.
	/// </summary>
	public HandlePackageDrag (IGUI selfGUI, bool isAllowDrag = true, bool isProcessStack = true, bool isProcessSwallow = false)
	{
		this.selfGUI = selfGUI;
		isPagAllowDrag = isAllowDrag;
		isPagProcessStack = isProcessStack;
		isPagProcessSwallow = isProcessSwallow;
		
		relationGUIDrageEvent = new RelationGUIDragEvent ();
		CommonTexture2.LoadAttrNames (true);
		CommonTexture2.LoadGeneralLevelBG (true);
		CommonTexture2.LoadWuXingIcon (true);
		if (isSquare) {
			CommonTexture2.LoadPropsColorBGSquare (true);
			CommonTexture2.LoadPropsBGSquare (true);
			CommonTexture2.LoadSelectFrameSquare (true);
			CommonTexture2.LoadMoveToFrameSquare (true);
			CommonTexture2.LoadRedCoverSquare (true);
			CommonTexture2.LoadGrayCoverSquare (true);
			CommonTexture2.LoadPropsBGLockSquare (true);
		} else {
			CommonTexture2.LoadPropsColorBGRound (true);
			CommonTexture2.LoadPropsBGRound (true);
			CommonTexture2.LoadSelectFrameRound (true);
			CommonTexture2.LoadMoveToFrameRound (true);
			CommonTexture2.LoadRedCoverRound (true);
			CommonTexture2.LoadGrayCoverRound (true);
			CommonTexture2.LoadPropsBGLockRound (true);
		}
	}
	// 是否有东西
	public bool IsHavePropsInBag ()
	{
		return isHavePropsInBag;
	}
	// 图像的格式
	public void SetUnitFormat (bool isSquare, int iAppendType = 0)
	{
		// The set loaded for the old shape is released before isSquare flips and the new set is
		// loaded, so Free later releases the set that is actually held.
		if (this.isSquare != isSquare) {
			LoadUnitTextures (false);
			this.isSquare = isSquare;
			LoadUnitTextures (true);
		}
		// Only sets flags and never clears them; DragView checks them in the order level, name,
		// strengthen, name+level, so the first flag set in that order wins.
		switch (iAppendType) {
		case 1:
			isPagShowLevel = true;
			break;
		case 2:
			isPagShowName = true;
			break;
		case 3:
			isPagShowStreng = true;
			break;
		case 4:
			isPagShowNameLevel = true;
			break;
		}
	}
	/// <summary>
	/// Loads (true) or releases (false) the seven per-shape textures chosen by the current
	/// isSquare.
	/// </summary>
	private void LoadUnitTextures (bool isLoad)
	{
		if (isSquare) {
			CommonTexture2.LoadPropsColorBGSquare (isLoad);
			CommonTexture2.LoadPropsBGSquare (isLoad);
			CommonTexture2.LoadSelectFrameSquare (isLoad);
			CommonTexture2.LoadMoveToFrameSquare (isLoad);
			CommonTexture2.LoadRedCoverSquare (isLoad);
			CommonTexture2.LoadGrayCoverSquare (isLoad);
			CommonTexture2.LoadPropsBGLockSquare (isLoad);
		} else {
			CommonTexture2.LoadPropsColorBGRound (isLoad);
			CommonTexture2.LoadPropsBGRound (isLoad);
			CommonTexture2.LoadSelectFrameRound (isLoad);
			CommonTexture2.LoadMoveToFrameRound (isLoad);
			CommonTexture2.LoadRedCoverRound (isLoad);
			CommonTexture2.LoadGrayCoverRound (isLoad);
			CommonTexture2.LoadPropsBGLockRound (isLoad);
		}
	}
	//传入包裹坐标rect范围类容，整体（无用），左右按钮位置，当前第一页，传入wholerect，leftrect，currentrect，rightrect
	//rect是绝对位置，下面代码根据绝对位置设置每格所对应的坐标系位置，在其它方法根据此位置画道具图片等
	public void Init (int package, int rowCount, int colCount, Rect firstFrame, Rect numRect, int rowSpace, int columnSpace,
	                  Rect leftBtnRect, Rect pageNumRect, Rect rightBtnRect, Rect nameRect = new Rect ())
	{
		// Must run before CreatePage, DragView or the drag checks, because the per-cell rect
		// arrays they index are built here.
		Control.packageManager.InitExpandCostData (true);
		this.iPackage = package;
		rowcount = rowCount;
		colcount = colCount;
		// The page size follows the grid, e.g. 3 rows by 5 columns gives 15 cells per page.
		PageCount = rowcount * colcount;
		firstFrameRect = firstFrame;		//数据存储
		
		firstFrameNumRect = numRect;
		percolumnspace = columnSpace;
		perrowspace = rowSpace;
		unitWidth = firstFrame.width + percolumnspace;
		unitHeight = firstFrame.height + perrowspace;
		// Covers every cell including the trailing spacing; DragView uses it to tell whether a
		// dragged pointer is over the grid at all.
		wholeFrameRect = new Rect (firstFrameRect.x, firstFrameRect.y, (firstFrameRect.width + percolumnspace) * colcount,
		                           (firstFrameRect.height + perrowspace) * rowcount);
		
		this.leftBtnRect = leftBtnRect;
		this.pageNumRect = pageNumRect;
		this.rightBtnRect = rightBtnRect;
		//赋值第一格物品框的名字rect
		if (nameRect.width == 0 && nameRect.height == 0) {
			firstFrameNameRect = new Rect (firstFrameRect.x, firstFrameRect.y + firstFrameRect.height, firstFrameRect.width, perrowspace);
		} else {
			firstFrameNameRect = nameRect;
		}

		//成二维数组
		curPagePropsRects = new Rect[rowCount][];			
		curPageNumRects = new Rect[rowCount][];
		curPageNameRects = new Rect[rowCount][];
		// Each cell is the first rect shifted by whole units. For example, firstFrame
		// (10,20,64,64), columnSpace 8 and rowSpace 24 give units of 72 by 88, so cell [1][2] sits
		// at x 10+2*72=154, y 20+88=108.
		for (int i = 0; i < rowCount; i++) {
			curPagePropsRects [i] = new Rect[colCount];
			curPageNumRects [i] = new Rect[colCount];
			curPageNameRects [i] = new Rect[colCount];
			for (int j = 0; j < colCount; j++) {
				//给每格的道具rect赋值
				curPagePropsRects [i] [j] = new Rect (firstFrameRect.x + j * unitWidth, firstFrameRect.y + i * unitHeight, 
				                                      firstFrameRect.width, firstFrameRect.height);
				//给每格的数量rect赋值
				curPageNumRects [i] [j] = new Rect (firstFrameNumRect.x + j * unitWidth, firstFrameNumRect.y + i * unitHeight, 
				                                    firstFrameNumRect.width, firstFrameNumRect.height);
				//给每格的名称rect赋值
				curPageNameRects [i] [j] = new Rect (firstFrameNameRect.x + j * unitWidth, firstFrameNameRect.y + i * unitHeight, 
				                                     firstFrameNameRect.width, firstFrameNameRect.height);
			}
		}
	}

	//归还内存方法，资源都在此方法释放
	public void Free ()
	{
		CommonTexture2.LoadAttrNames (false);
		CommonTexture2.LoadGeneralLevelBG (false);
		CommonTexture2.LoadWuXingIcon (false);
		if (isSquare) {
			CommonTexture2.LoadPropsColorBGSquare (false);
			CommonTexture2.LoadPropsBGSquare (false);
			CommonTexture2.LoadSelectFrameSquare (false);
			CommonTexture2.LoadMoveToFrameSquare (false);
			CommonTexture2.LoadRedCoverSquare (false);
			CommonTexture2.LoadGrayCoverSquare (false);
			CommonTexture2.LoadPropsBGLockSquare (false);
		} else {
			CommonTexture2.LoadPropsColorBGRound (false);
			CommonTexture2.LoadPropsBGRound (false);
			CommonTexture2.LoadSelectFrameRound (false);
			CommonTexture2.LoadMoveToFrameRound (false);
			CommonTexture2.LoadRedCoverRound (false);
			CommonTexture2.LoadGrayCoverRound (false);
			CommonTexture2.LoadPropsBGLockRound (false);
		}
		//加载过的道具释放贴图
		if (aCurProps != null) {
			// Icons that DragView loaded lazily are released by name and the references cleared,
			// so a later DragView loads them again.
			for (int i = 0; i < aCurProps.Length; i++) {
				
				if (aCurProps [i].texPicture != null) {
					// 加了这个所以不用自已释放
					Resource.FreeIcon (aCurProps [i].strPictureName);
					aCurProps [i].texPicture = null;
				}
			}
		}
		// Package 1 also clears the PackageManager auto-use flag when this grid is freed.
		if (iPackage == 1) {
			PackageManager.isAutoUsePropsIng = false;
		}
		
	}
	
	// 使用全新方法，打开包裹调用sortmanager的别的方式排序投入四个数组，包裹控制设置每个包裹需要的数组引用，generalpackageprops,packageprops,warehouse,storepackage   设置之前调用sort方法排序
	// 包裹道具用的都是包裹自己的数组，但是计算显示用的数据仍然只有allpropsindex ，curpagepropsindex;
	// 每个包裹设置遍历个数不同，只是表层上每个包裹后遍历计算当前页面有效道具个数（2-16），后边空格不显示道具等，方便道具放入，拖动等操作星编号到包裹总数
	
	public void SetAllPropsIndex (int iBigtype, bool isShowCurPage)
	{
		// A big type of 0 means the whole package and any other value a filtered view.
		if (iBigtype == 0) {
			iCurShowType = 0;
		} else {
			iCurShowType = -1;
		}
		// SetCurPropsArray must run first: CalculateIndexAndPage reads iCurShowType and the chosen
		// aCurProps through CreatePage and the item check.
		SetCurPropsArray ();
		List<int> bigtype = new List<int> ();
		bigtype.Add (iBigtype);
		CalculateIndexAndPage (bigtype, null, isShowCurPage);
	}

	public void SetAllPropsIndex (List<int> bigTypes, List<int[]> secondTypes, bool isShowCurPage)
	{
		iCurShowType = -1;
		// One 0 in the list is enough to switch to the whole-package view.
		for (int i=0; i<bigTypes.Count; i++) {
			if (bigTypes [i] == 0) {
				iCurShowType = 0;
				break;
			}
		}
		SetCurPropsArray ();
		CalculateIndexAndPage (bigTypes, secondTypes, isShowCurPage);
	}

	private void SetCurPropsArray ()
	{
		// Both flags start false on every call, so stacking is enabled only for the
		// iEnumPackage[1] and [2] arrays and swallowing only for [4], and only in the
		// whole-package view.
		isPagProcessStack = false;
		isPagProcessSwallow = false;
		//每个背包设置一下，所有的道具数组取出来，取出背包需要的allpropsindex的个数放入allpropsindex，然后所有引用为指向相应道具数组
		
		//所有数组加个引用，这样包裹不用判断身份索引，直接当成不同数组处理
		if (iPackage == PackageManager.iEnumPackage [1]) { //allpropsindex调入数组   第一包根据个数，第二包，杂货栏，必须包含对21个杂货调用遍历结果
			// Each branch points aCurProps at a different PackageManager array, so the drawing and
			// drag code can treat every package the same way.
			aCurProps = PackageManager.packageProps;
			if (iCurShowType == 0) {
				isPagProcessStack = true;
			}
		} else if (iPackage == PackageManager.iEnumPackage [2]) {
			aCurProps = PackageManager.warehouseProps;
			if (iCurShowType == 0) {
				isPagProcessStack = true;
			}
			
		} else if (iPackage == PackageManager.iEnumPackage [3]) {
			aCurProps = PackageManager.storePackageProps;
		} else if (iPackage == PackageManager.iEnumPackage [4]) {
			aCurProps = PackageManager.generalPackageProps;
			if (iCurShowType == 0) {
				isPagProcessSwallow = true;
			}
		} else if (iPackage == PackageManager.iEnumPackage [5]) {
			aCurProps = Control.equipmentManager.DressEquipment;
		} else {
			// For an unknown package no array is shown.
			aCurProps = null;
			
			return;
		}

	}

	private void CalculateIndexAndPage (List<int> bigTypes, List<int[]> secondTypes, bool isShowCurPage)
	{
		//计算index和页数
		if (iPackage == PackageManager.iEnumPackage [1]) {
			if (iCurShowType == 0) {
				//包裹需要大量编辑已存在index，其他包裹就不考虑deswarestore
				//初始化为显示用index名字
				allPropsIndex = new int[PackageManager.PackageMaxSize];
				// Every slot up to the package maximum starts as -3, locked; the loop below then
				// overwrites the slots the current array covers with their own index. For example,
				// a maximum of 40 with 24 items leaves slots 24 to 39 drawn as locked.
				for (int i = 0; i < allPropsIndex.Length; i++) {
					allPropsIndex [i] = -3; // 包裹没解锁?
				}
				//有道具的道具index赋值为数组下标，这样再拿到这个index时是数组下标，但是包裹需要查找空余给allpropsindex赋值为-1（代表空位用来加道具）
				for (int i = 0; i < PackageManager.packageProps.Length; i++) {
					allPropsIndex [i] = i; // 在只有包裹时,道具从第一个开始存的id=1
				}
				
				// Pages cover the package maximum and not only the unlocked part, e.g. 40 slots at
				// 16 per page gives ceil(2.5) = 3 pages.
				maxPage = (int)Mathf.Ceil ((float)PackageManager.PackageMaxSize / (float)PageCount);
			} else {
				//全部道具
				int[] a = Control.packageManager.GetPropsIndexWithType (bigTypes, secondTypes);
				// Filtered view: matching indexes come first, then one -1 for each empty package
				// slot, then -2 padding up to a whole page. For example, 5 matches, 3 empty slots
				// and 16 per page give 16 entries: 0–4 the matches, 5–7 as -1, 8–15 as -2.
				if (a != null) {
					//再查找包裹空位
					int emptyCount = Control.packageManager.PackageEmptyCount (1);
					//保留总个数，向上除以PageCount
					int maxPageAll = (int)Mathf.Ceil ((float)(a.Length + emptyCount) / (float)PageCount);
					//重新分配新数组
					allPropsIndex = new int[maxPageAll * PageCount];
					for (int i = 0; i < allPropsIndex.Length; i++) {
						if (i < a.Length + emptyCount) {
							allPropsIndex [i] = -1;
						} else {
							allPropsIndex [i] = -2; // 最后一个空位给上区分类型的界面设成-2.背包不用
						}
					}
					for (int i = 0; i < a.Length; i++) {
						allPropsIndex [i] = a [i];
					}
				} else {
					// With nothing returned, the view is one page of empty (-1) cells.
					allPropsIndex = new int[PageCount];
					for (int i = 0; i < PageCount; i++) {
						allPropsIndex [i] = -1;
					}
				}
				maxPage = (int)Mathf.Ceil ((float)allPropsIndex.Length / (float)PageCount);
				a = null;
			}
		} else if (iPackage == PackageManager.iEnumPackage [2]) {
			// Warehouse follows the same scheme as package 1, with its own maximum.
			allPropsIndex = new int[PackageManager.WarehouseMaxSize];
			for (int i = 0; i < allPropsIndex.Length; i++) {
				allPropsIndex [i] = -3; 
			}
			//有道具的道具index赋值为数组下标，这样再拿到这个index时是数组下标，但是包裹需要查找空余给allpropsindex赋值为-1（代表空位用来加道具）
			for (int i = 0; i < PackageManager.warehouseProps.Length; i++) {
				allPropsIndex [i] = i; // 在只有包裹时,道具从第一个开始存的id=1
			}
			
			maxPage = (int)Mathf.Ceil ((float)PackageManager.WarehouseMaxSize / (float)PageCount);
		} else if (iPackage == PackageManager.iEnumPackage [3]) {
			// Store and equipment arrays show every entry, with no locked slots or padding.
			allPropsIndex = new int[PackageManager.storePackageProps.Length];
			for (int i = 0; i < allPropsIndex.Length; i++) {
				allPropsIndex [i] = i;
			}
			maxPage = (int)Mathf.Ceil ((float)PackageManager.storePackageProps.Length / (float)PageCount);
		} else if (iPackage == PackageManager.iEnumPackage [4]) {
			//包裹需要大量编辑已存在index，其他包裹就不考虑deswarestore
			//初始化为显示用index名字
			allPropsIndex = new int[PackageManager.GeneralPackageMaxSize];
			// General package: -3 up to its maximum, then the indexes of the current array.
			for (int i = 0; i < allPropsIndex.Length; i++) {
				allPropsIndex [i] = -3;	// 杂货栏到了界面(武将仓库)??
			}
			//有道具的道具index赋值为数组下标，这样再拿到这个index时是数组下标，但是包裹需要查找空余给allpropsindex赋值为-1（代表空位用来加道具）
			for (int i = 0; i < PackageManager.generalPackageProps.Length; i++) {
				allPropsIndex [i] = i; // 在只有包裹时,道具从第一个开始存的id=1
			}
			maxPage = (int)Mathf.Ceil ((float)PackageManager.GeneralPackageMaxSize / (float)PageCount);
		} else if (iPackage == PackageManager.iEnumPackage [5]) {
			allPropsIndex = new int[Control.equipmentManager.DressEquipment.Length];
			for (int i = 0; i < allPropsIndex.Length; i++) {
				allPropsIndex [i] = i;
			}
			maxPage = (int)Mathf.Ceil ((float)allPropsIndex.Length / (float)PageCount);
		}
		//计算页数
		
		if (isShowCurPage) {
			// Keeping the current page lets a refresh stay in place; CreatePage clamps it if the
			// page count shrank.
			CreatePage (curPage);
		} else {
			CreatePage (1);
		}
		if (allPropsIndex == null) {
			return;
		}
		// Whole view: true when any prop has an id above 0. Filtered view: true when any entry is
		// a real index. This runs after CreatePage, and if allPropsIndex is null the earlier value
		// remains.
		isHavePropsInBag = false;
		if (iCurShowType == -1) {
			for (int z=0; z<allPropsIndex.Length; z++) {
				// Index 0 is a real array slot, so the filtered check counts every index from 0 up
				// as holding an item.
				if (allPropsIndex [z] >= 0) {
					isHavePropsInBag = true;
					break;
				}
			}
		}

		if (iCurShowType == 0 && aCurProps != null) {
			
			foreach (Props pt in aCurProps) {
				if (pt.id > 0) {
					isHavePropsInBag = true;
					break;
				}
			}
		}
	}

	public void SetRelationGuiID (int relationID)
	{
		this.iGUIID = relationID;
	}
	
	public void CreateCurPage ()
	{
		CreatePage (curPage);
	}

	
	//目前包裹设置的是整个，每个包裹需要自已取数据，道具控制器只设置索引和道具数组
	public void CreatePage (int iCurPage)
	{
		// Only the upper bound is clamped; curPage is then what SetPropsIndexInCurPage uses to
		// offset into allPropsIndex.
		if (iCurPage > maxPage) {
			iCurPage = maxPage;
		}
		curPage = iCurPage;
		
		//给索引二维数组curpagepropsindex赋值，赋值是通过allpropsindex来找
		int lockCount = 0;
		// The grid is rebuilt on every page change, and -3 cells are counted so that lockLineCount
		// = locked cells / columns, e.g. 8 locked cells in 4 columns give 2 locked rows.
		curPagePropsIndex = new int[rowcount][];
		for (int i = 0; i < rowcount; i++) {
			curPagePropsIndex [i] = new int[colcount];
			for (int j = 0; j < colcount; j++) {
				curPagePropsIndex [i] [j] = SetPropsIndexInCurPage (i, j);
				//如果是解锁的道具池条数++
				if (curPagePropsIndex [i] [j] == -3) {
					lockCount++;
				}
			}
			
		}
		//解锁的道具池条数算出来；
		lockLineCount = lockCount / colcount;
	}

	//设置当前页索引时，通过当前页号定位，算出在所有道具里的索引，这个是要显示道具的索引
	private int SetPropsIndexInCurPage (int row, int col)
	{
		//当前为1页
		if ((colcount * row + col + (curPage - 1) * PageCount) < allPropsIndex.Length) {

			// Flat index = page offset + row * columns + column; e.g. 4 columns, page 2 with 16
			// per page, row 1 column 3 gives 16 + 4 + 3 = 23.
			return allPropsIndex [colcount * row + col + (curPage - 1) * PageCount];
		} else {
			// Cells beyond the end of allPropsIndex read as -2 and are drawn with the lock
			// background.
			return -2;
		}
	}
	
	//获取鼠标拖动状态，获取是原地松开还是拖，以此设置参数传入方法，进行鼠标拖动相应处理，然后包裹拖动设置的是interface供其它方法调用
	//这块时间差应该存成基类数据，数据全部在本类调用，不在外界游走，保证封装性
	
	//以下四个方法用于鼠标拖动
	public void DragCheck ()
	{
		//按下一小段延迟判定鼠标移动
		if (startmovedelay < startmovespace && Control.inputManager.GetMouseButton (0) &&
		   ismoving == false) {
			
			// Time builds up only while the button is held and no drag has begun; once it passes
			// startmovespace - 0.01 the pointer is sampled and CheckStartMove decides whether the
			// press cell can be dragged.
			startmovedelay += Time.deltaTime;
			//计算点是否落在范围内交由checkstartmove去算
			if (startmovedelay > startmovespace - 0.01) {
				mouseposition = new Vector2 (Control.inputManager.GetPosition ().x - startpositionX,
				                             Control.inputManager.GetPosition ().y - startpositionY);
				
				
				if (isstartmove == false && CheckStartMove (mouseposition)) {
					isstartmove = true;
				} else {
					isstartmove = false;
				}
			}
		}
		
		// After the hold time, ismoving follows the start decision and the pointer keeps being
		// tracked for the highlight in DragView.
		if (startmovedelay > startmovespace && Control.inputManager.GetMouseButton (0)) {
			
			//移动判定  join状态保证点击还是移动
			if (isstartmove) {
				ismoving = true;
			} else {
				ismoving = false;
			}
			mouseposition.x = Control.inputManager.GetPosition ().x - startpositionX;
			mouseposition.y = Control.inputManager.GetPosition ().y - startpositionY;
		}
		
		// A new press records where it began; CheckStartMove requires this start point and the
		// later sampled point to lie in the same cell.
		if (Control.inputManager.GetMouseButtonDown (0)) {
			startposition.x = Control.inputManager.GetPosition ().x - startpositionX;
			startposition.y = Control.inputManager.GetPosition ().y - startpositionY;
			ismoving = false;
			isendmove = false;
			isstartmove = false;
		}
		
		if (Control.inputManager.GetMouseButtonUp (0)) {

			mouseposition.x = Control.inputManager.GetPosition ().x - startpositionX;
			mouseposition.y = Control.inputManager.GetPosition ().y - startpositionY;
			// Release: the timer and flags reset and isendmove is raised. A non-zero StackSWeiZhi
			// means CheckStartMove began a drag, so CheckEndMove decides what the drop does;
			// otherwise only the local visuals are cleared.
			startmovedelay = 0;
			isstartmove = false;
			isendmove = true;
			ismoving = false;
			//拖动状态检测和归位
			if (Control.packageManager.StackSWeiZhi != 0) {
				//检测归位位置
				CheckEndMove (mouseposition);
			} else {
				FreeSelf ();
			}
		}
		
	}


	// 当前页面是否越界
	private bool IsOutOfRange (int i, int j)
	{
		// True when the cell's 1-based position in the whole array passes its length. For example,
		// page 1, 4 columns, 10 items: cell [2][2] gives 0 + 8 + 3 = 11 > 10.
		if ((curPage - 1) * PageCount + i * curPagePropsRects [i].Length + (j + 1) > aCurProps.Length) {
			return true;
		}
		return false;
	}
	//比较坐标，在当前坐标系下查看拖动开始点是否在规定范围内，并返回bool查看是否拖动
	private bool CheckStartMove (Vector2 position)
	{
		//遍历包裹所有格子
		for (int i = 0; i < curPagePropsRects.Length; i++) {
			for (int j = 0; j < curPagePropsRects [i].Length; j++) {
				//超出不再往下写不然报index out
				if (IsOutOfRange (i,j)) {
					// Cells are scanned in array order, so the first one out of range ends the
					// search: every later cell is further along.
					return false;
				}
				//鼠标不在流动状态，那么则设置根据当前位置判断开始点是否正确的那个道具，并且所请求的道具不为空
				if (curPagePropsIndex [i] [j] >= 0 && curPagePropsRects [i] [j].Contains (position) &&
				   curPagePropsRects [i] [j].Contains (startposition)) {
					//设置当前页 道具可拖艳否
					bool isSucc = false;
					//包裹是否可拖
					//包裹是否可以拖动
					if (isPagAllowDrag && aCurProps [curPagePropsIndex [i] [j]] != null && aCurProps [curPagePropsIndex [i] [j]].id != -1 &&
					   aCurProps [curPagePropsIndex [i] [j]].isCanBeDrag) {
						isSucc = true;
					}
					if (isSucc) {
						// A drag begins by writing the dragged prop, selection, source package and
						// source position into PackageManager; StackSWeiZhi being non-zero is what
						// the release code and later checks read as drag in progress.
						Control.packageManager.MoveProps = aCurProps [curPagePropsIndex [i] [j]];
						Control.packageManager.SelectProps = aCurProps [curPagePropsIndex [i] [j]];
						Control.packageManager.OperatingPackage = iPackage;
						Control.packageManager.StackSWeiZhi = Control.packageManager.MoveProps.iWeiZhi;
						//赋值图片和灰图的范围，以便在其他位置画
						grayCoverRect = curPagePropsRects [i] [j];
						moveToImgRect = curPagePropsRects [i] [j];
						return true;
					} else {
						return false;
					}
				}
			}
		}
		return false;
	}
	//检查结束移动点，其实同上，只不过计算结果不同存储模式而已
	void CheckEndMove (Vector2 position)
	{
		
		// Each cell is tested in turn. Every handled branch ends in Freeden or FreeSelf, which
		// clear isendmove, so the remaining iterations do nothing and the last-cell fallback only
		// runs when no earlier cell took the drop.
		for (int i = 0; i < curPagePropsRects.Length; i++) {
			for (int j = 0; j < curPagePropsRects [i].Length; j++) {
				//判断点是否在结束移动点范围内(可包裹)，同样如果为点击，不画结束状态，拖动结束再画最后一格
				if (isendmove) {
					bool isSucc = false;
					
					// A cell accepts a drop only when dragging is allowed, it is inside the array,
					// it holds a real index and its prop can be dragged.
					if (isPagAllowDrag && !IsOutOfRange (i, j) && curPagePropsIndex [i] [j] >= 0 && aCurProps [curPagePropsIndex [i] [j]].isCanBeDrag) {
						isSucc = true;
					}
					if (curPagePropsRects [i] [j].Contains (position) && isSucc) {
						//还是判断资源释放的时候并不是在ondrag中进行的，这么做的目的是在这里判断，如果释放的位置是道具框（而且到了此方法），则执行归位；未执行归位直接释放
						if (isPagProcessStack) {
							if (Control.packageManager.StackSWeiZhi != 0) {
								//加判断是否需要执行归位方法，或者在归位方法中判断，还是判断资源释放的时候并不是在ondrag中进行的
								HandleStack (i, j);
							}
							
						} else if (isPagProcessSwallow) {
							if (Control.packageManager.StackSWeiZhi != 0) {
								//加判断是否需要执行归位方法，或者在归位方法中判断，还是判断资源释放的时候并不是在ondrag中进行的
								HandleSwallow (i, j);
							}
						} else {
							// With neither stacking nor swallowing enabled, a drop on a cell just
							// ends the drag.
							Freeden ();
						}
					} else {
						// Reached at the last cell when the pointer is over no accepting cell: a
						// registered related GUI gets the dragged prop and drop point, except the
						// warehouse GUI, which is skipped, and the global drag state is then
						// cleared.
						if (i == curPagePropsRects.Length - 1 && j == curPagePropsRects [i].Length - 1) {
							//传给relationGUIDrageEvent( 鼠标释放位置监听)：GUID告知哪个测试物体.OperatingPackage.SelectProps.theThirdyep(位置)  , 鼠标当前位置
							if (iGUIID > 0) {
								if (iGUIID != GUIDef.GUI_WareHouseGUI) {
									relationGUIDrageEvent.HandleRelationGUIDragEvent(
										iGUIID,
										Control.packageManager.MoveProps,
										position);
								}
								
								Freeden ();
							} else {
								// Without a related GUI only this grid's visuals are cleared;
								// MoveProps and the positions in PackageManager keep their values.
								FreeSelf ();
							}
						}
					}
				}
			}
		}
	}
	
	private Rect checkContainsRect (Vector2 position)
	{
		// Empties the move-to frame, then returns the first cell under the point that holds a real
		// index, or an empty Rect when none does.
		this.moveToImgRect = new Rect ();
		//遍历包裹所有格子
		for (int i = 0; i < curPagePropsRects.Length; i++) {
			for (int j = 0; j < curPagePropsRects [i].Length; j++) {
				//鼠标不在流动状态，那么则设置根据当前位置判断开始点是否正确的那个道具，并且所请求的道具不为空
				if (curPagePropsRects [i] [j].Contains (position) && curPagePropsIndex [i] [j] >= 0) {
					return curPagePropsRects [i] [j];
				}
			}
		}
		return new Rect ();
	}

	//在包裹方法中调用此方法，传入几行几列，每格坐标，就不用count＊count个循环，指针也方便，通过控制器设置
	public void DragView ()
	{
		// For each cell, layers are drawn in order, later ones on top: background, icon, quality
		// frame, selection, count or type icon, bottom label, unusable and expired marks, gray
		// cover, the invisible click button, the lock overlay, then the drag highlight.
		for (int i = 0; i < curPagePropsRects.Length; i++) {
			for (int j = 0; j < curPagePropsRects [i].Length; j++) {
				//最外圈道具底板
				if (isSquare) {
					GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.PropsBGSquare);
				} else {
					GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.PropsBGRound);
				}
				
				//图片不为空物品id不为-1需要读取图片时，加载
				if (curPagePropsIndex [i] [j] >= 0 && aCurProps [curPagePropsIndex [i] [j]].id != -1 &&
				    aCurProps [curPagePropsIndex [i] [j]].texPicture == null) {
		
					// Icons load the first time a cell with a real item is drawn and stay on the
					// Props until Free releases them.
					aCurProps [curPagePropsIndex [i] [j]].texPicture = Resource.GetIcon (aCurProps [curPagePropsIndex [i] [j]].strPictureName, 1, 1);
				}
				//判断是否道具存在（索引大于0，道具id大于0，图片不为空） 如果存在，画道具及各种属性，道具框等，道具名字，道具数量
				if (curPagePropsIndex [i] [j] >= 0 && aCurProps [curPagePropsIndex [i] [j]].id != -1 &&
				    aCurProps [curPagePropsIndex [i] [j]].texPicture != null) {
					//在空白处道具图片上，主要是框颜色能不能去掉
					GUI.DrawTexture (curPagePropsRects [i] [j], aCurProps [curPagePropsIndex [i] [j]].texPicture);
					// Quality 1 to 4 draws a still color frame, and 5 to 7 a flashing one; the
					// quality value indexes the color texture array directly.
					if (aCurProps [curPagePropsIndex [i] [j]].iQuality > 0 && aCurProps [curPagePropsIndex [i] [j]].iQuality <= 7) {
						//第一帧之前的品质颜色道具
						if (aCurProps [curPagePropsIndex [i] [j]].iQuality < 5) {
							if (isSquare) {
								GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.PropsColorBGSquare [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
							} else {
								GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.PropsColorBGRound [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
							}
						} else {
							if (isSquare) {
								Graphics.DrawFlashTexture (curPagePropsRects [i] [j],
								                           CommonTexture2.PropsColorBGSquare [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
							} else {
								Graphics.DrawFlashTexture (curPagePropsRects [i] [j],
								                           CommonTexture2.PropsColorBGRound [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
							}
						}
					}
					//选中时选中框
					if (Control.packageManager.SelectProps != null && Control.packageManager.SelectProps.id != -1 &&
					    Control.packageManager.SelectProps.id == aCurProps [curPagePropsIndex [i] [j]].id) {
						if (isSquare) {
							GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.SelectFrameSquare);
						} else {
							GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.SelectFrameRound);
						}
					}
					//道具数量放最右rect用样式右对齐
					if (aCurProps [curPagePropsIndex [i] [j]].iCurStack > 1) {
						
						// The count is drawn twice, 1 pixel lower right in one style and then in
						// place in another, to give the number a shadow.
						GUI.Label (new Rect (curPageNumRects [i] [j].x + 1, curPageNumRects [i] [j].y + 1, curPageNumRects [i] [j].width, curPageNumRects [i] [j].height),
						           aCurProps [curPagePropsIndex [i] [j]].iCurStack + string.Empty, CommonText.str14lowerrightStyles [11]);
						GUI.Label (curPageNumRects [i] [j], aCurProps [curPagePropsIndex [i] [j]].iCurStack + string.Empty, CommonText.str14lowerrightStyles [2]);	
					} else if (aCurProps [curPagePropsIndex [i] [j]].iBigType == PackageManager.iEnumBigType [7]) {
						// Items without a stack count may show a type icon from iThirdype instead:
						// the attribute icon only when the dictionary has that key, the
						// five-element icon by array index.
						if (CommonTexture2.AttrNamesIcon.ContainsKey (aCurProps [curPagePropsIndex [i] [j]].iThirdype)) {
							GUI.DrawTexture (curPageNumRects [i] [j], CommonTexture2.AttrNamesIcon [aCurProps [curPagePropsIndex [i] [j]].iThirdype]);
						}
					} else if (aCurProps [curPagePropsIndex [i] [j]].iBigType == PackageManager.iEnumBigType [9]) {
						GUI.DrawTexture (curPageNumRects [i] [j], CommonTexture2.TexWuXingIcon [aCurProps [curPagePropsIndex [i] [j]].iThirdype]);
					}
					//左下角显示道具方位
					if (isPagShowLevel) {
						// Only one bottom label is drawn, chosen by the first flag that
						// SetUnitFormat set in this order.
						GUI.DrawTexture (curPageNameRects [i] [j],
						                 CommonTexture2.GeneralLevelBG);
						GUI.Label (curPageNameRects [i] [j],
						           "Lv" + aCurProps [curPagePropsIndex [i] [j]].iPropsLevel,
						           CommonText.str18middleStyles [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
					} else if (isPagShowName) {
						GUI.DrawTexture (curPageNameRects [i] [j],
						                 CommonTexture2.GeneralLevelBG);
						GUI.Label (curPageNameRects [i] [j],
						           aCurProps [curPagePropsIndex [i] [j]].strName,
						           CommonText.str18middleStyles [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
					} else if (isPagShowStreng) {
						GUI.DrawTexture (curPageNameRects [i] [j],
						                 CommonTexture2.GeneralLevelBG);
						GUI.Label (curPageNameRects [i] [j],
						           "强化+" + aCurProps [curPagePropsIndex [i] [j]].iCurStrengthen,
						           CommonText.str18middleStyles [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
					} else if (isPagShowNameLevel) {
						GUI.DrawTexture (curPageNameRects [i] [j],
						                 CommonTexture2.GeneralLevelBG);
						GUI.Label (curPageNameRects [i] [j],
						           aCurProps [curPagePropsIndex [i] [j]].strName + "Lv" + aCurProps [curPagePropsIndex [i] [j]].iPropsLevel,
						           CommonText.str14middleStyles [aCurProps [curPagePropsIndex [i] [j]].iQuality]);
					}
					//如果无法使用显示无法使用滤镜
					if (aCurProps [curPagePropsIndex [i] [j]].isCanBeUse == false) {
						if (isSquare) {
							GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.RedCoverSquare);
						} else {
							GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.RedCoverRound);
						}
					}
					
					//过期检测
					if (aCurProps [curPagePropsIndex [i] [j]].iLimitTime == 0) {
						// An iLimitTime of 0 puts the text label over the icon.
						GUI.Label (curPagePropsRects [i] [j], "已过期", CommonText.str18middleStyles [9]);
					}
					//拖动状态不可改变的道具画灰色滤镜，禁用状态
					if (aCurProps [curPagePropsIndex [i] [j]].isCanBeDrag == false) {
						if (isSquare) {
							GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.GrayCoverSquare);
						} else {
							GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.GrayCoverRound);
						}
					}
					
					//按钮
					if (GUI.Button (curPagePropsRects [i] [j], string.Empty, GUIStyle.none)) {
						// Reached when the button fires for a click, not a drag; items that cannot
						// be dragged ignore the click.
						if (aCurProps [curPagePropsIndex [i] [j]].isCanBeDrag) {
							ButtonEnvent (curPagePropsIndex [i] [j], curPagePropsRects [i] [j]);
						}
					}
				}
				//解锁道具槽画
				if (curPagePropsIndex [i] [j] == -3 || curPagePropsIndex [i] [j] == -2) {
					// Locked (-3) and out-of-range (-2) cells get the lock overlay whether or not
					// they hold an item.
					if (isSquare) {
						GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.PropsBGLockSquare);
					} else {
						GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.PropsBGLockRound);
					}
				}
				
				//拖动状态判定画光标
				if (Control.packageManager.MoveProps != null) {
					// During a drag in stack or swallow mode the move-to frame follows the pointer
					// to a cell whose prop can be dragged and vanishes when the pointer leaves the
					// grid; in other modes every non-marker cell is grayed out.
					if (isPagProcessStack || isPagProcessSwallow) {
						//判断是否超出包裹坐标范围,判定超出范围后置为止为-500则不再画
						if (wholeFrameRect.Contains (mouseposition) == false) {
							moveToImgRect = new Rect ();	
						} else if (curPagePropsRects [i] [j].Contains (mouseposition)) {		//在包裹范围内则判断当前鼠标停留时落在哪个框内，停在在背包内非道具框区域仍然不画
							if (curPagePropsIndex [i] [j] >= -1 && aCurProps [curPagePropsIndex [i] [j]].isCanBeDrag) {
								moveToImgRect = curPagePropsRects [i] [j];
							} else {
								moveToImgRect = new Rect ();	
							}
						}
					} else {
						if (curPagePropsIndex [i] [j] >= -1) {
							if (isSquare) {
								GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.GrayCoverSquare);
							} else {
								GUI.DrawTexture (curPagePropsRects [i] [j], CommonTexture2.GrayCoverRound);

							}
						}
					}
				}
			}
		}
		//点击解锁新池子按钮
		if (iCurShowType == 0) {
			//之前解锁的池子中几排被解锁了
			for (int i = 0; i < lockLineCount; i++) {
				// Buttons cover the last lockLineCount rows of the page. Example: 4 rows, 2
				// locked, page 2, first locked row: unLockline = 2 and selectLockLine = 4 + 2 + 0
				// + 1 = 7, the 1-based row across all pages.
				int unLockline = rowcount - lockLineCount;
				if (GUI.Button (new Rect (firstFrameRect.x, firstFrameRect.y + unLockline * unitHeight + i * unitHeight, 
				                          unitWidth * colcount - percolumnspace, firstFrameRect.height), string.Empty, CommonStyle.rectEmptyButtonStyle)) {
					selectLockLine = (curPage - 1) * rowcount + (unLockline + i + 1);
					GUIEvent (100);
				}
			}
		}
		
		
		//拖动状态判定画灰色光标
		if (Control.packageManager.MoveProps != null) {
			if (isSquare) {
				// The source cell keeps its gray cover for the whole drag; the rect is empty when
				// no drag began here.
				GUI.DrawTexture (grayCoverRect, CommonTexture2.GrayCoverSquare);
			} else {
				GUI.DrawTexture (grayCoverRect, CommonTexture2.GrayCoverRound);
			}
		}

		//**面取的不一定和2 grayCoverRect相同,移到哪个方格里显示
		if (isSquare) {
			// Drawn every frame; an empty Rect draws nothing visible, which is how Freeden and
			// FreeSelf hide the frame.
			GUI.DrawTexture (moveToImgRect, CommonTexture2.MoveToFrameSquare);
		} else {
			GUI.DrawTexture (moveToImgRect, CommonTexture2.MoveToFrameRound);
		}
		//翻页，贴图，样式，奇怪的bug，两个GUIStyle后边可使用代码方式改
		if (maxPage >= 1) {
			//放按钮
			if (GUI.Button (leftBtnRect, string.Empty, CommonStyle.leftPageButtonStyle2)) {
				// 101 and 102 go through GUIEvent so that its event filter and focus checks apply
				// to page turns as well.
				GUIEvent (101);
			}
			GUI.Label (pageNumRect, curPage + " / " + maxPage, CommonText.str18middleStyles [10]);
			if (GUI.Button (rightBtnRect, string.Empty, CommonStyle.rightPageButtonStyle2)) {
				GUIEvent (102);
			}
		}
	}
	
	//通知每个管理器事件，从管理器中打开该界面
	private void GUIEvent (int eventType)
	{
		// A filterEvent of -1 lets every event through; any other value lets through only that
		// event. The status type and click sound happen before the focus check, so they also occur
		// when focus is off.
		GuiData data = selfGUI.GetGUIData ();
		if (data.filterEvent != -1 && data.filterEvent != eventType) {
			return;
		}
		//状态保持，事件监听
		Control.guiManager.currentGUIStatusType = eventType;
		//音效
		Control.audioManager.PlayUISound ("ui/sg_yx_dianji", false);
		//焦点
		if (this.isFoucs == false) {
			return;
		}
		//解锁新池子
		if (eventType == 100) {
			//将选中解锁池子所在行数传给控制器
			int unLockLineCount = aCurProps.Length / colcount;
			//显示解锁方式
			Control.packageManager.CalculateExpandCost (unLockLineCount, selectLockLine, iPackage);
			
		} else if (eventType == 101) {
			// 101 turns to the previous page and 102 to the next, and each rebuilds the grid;
			// nothing happens at either end.
			if (curPage > 1) {
				//重新计算且改变对应页数
				CreatePage (--curPage);
			}
		} else if (eventType == 102) {
			if (curPage < maxPage) {
				CreatePage (++curPage);
			}
		}
	}

	// 道具按钮操作
	private void ButtonEnvent (int iClickIndex, Rect buttonRect)
	{
		// The event filter is compared against the clicked array index.
		GuiData data = selfGUI.GetGUIData ();
		if (data.filterEvent != -1 && data.filterEvent != iClickIndex) {
			return;
		}
		//状态保持
		Control.guiManager.currentGUIStatusType = iClickIndex;
		//焦点
		if (this.isFoucs == false) {
			return;
		}
		// The click is ignored when both the guide state and the input state read false.
		if (!Control.guideManager.GetState () && Control.inputManager.GetState () == false) {
			return;
		}
		// Any open tips window is closed before the clicked item is handled.
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		//索引变量，用于在道具数组中引用指定道具
		int index = iClickIndex;
		//如果目前存在要拖动的道具（拖动框释放不在包裹内时进行替换，检测区域是整张图，四个角外边缘不是）
		if (Control.packageManager.MoveProps != null) {
			
			// A click while a drag is still set only ends that drag.
			Freeden ();
		} else {
			//取出道具是否要放大的判断依据
			moveToImgRect = buttonRect;
			// Otherwise the clicked item becomes the selection and its cell gets the move-to
			// frame.
			Control.packageManager.OperatingPackage = iPackage;
			//判断拖动点通过在当前坐标系下取index，点击的道具

			Control.packageManager.SelectProps = aCurProps [index];
			//通用界面打开关闭判断
			if (!CheckIsGeneralGUIOpen (index)) {
				PropsInfoGUI propsInfoGUI;	//放在这个信息界面内部
				
				// Props marked as needing an update open the info window by id; the others pass
				// the Props object itself.
				if (aCurProps [index].isNeedUpdate) {
					propsInfoGUI = new PropsInfoGUI (aCurProps [index].id, -1, true);
				} else {
					//按钮打开先从控制器取里边的选中道具，选中后选中标志
					//BtnOpenEvent 如果是点击穿，打开界面clone的界面并自动刷新内部
					propsInfoGUI = new PropsInfoGUI (aCurProps [index], true);
				}
				//查找穿戴按钮判定，(isequiped)
				GameMenuGUI gui = new GameMenuGUI (propsInfoGUI, 0, 0, null, null);
				// The info window is opened inside a game menu, and only when the general system
				// GUI did not already take the item.
				Control.guiManager.OpenGUI (gui);
			}
			Freeden ();
			//在此增加一个 参数 是否是穿戴上的道具，捕获左右装备位置 有传进/装备界面，gamemenu界面，需要修改菜单界面传值，并代入setequiped
		}
	}

	private bool CheckIsGeneralGUIOpen (int index)
	{
		// Returns true when that GUI is open, after feeding it the item (or a refresh by id), so
		// that no separate info window opens.
		GeneralSystemGUI generalSystemGUI = (GeneralSystemGUI)Control.guiManager.FindGUI (126);
		if (generalSystemGUI == null) {
			return false;
		}
		if (!aCurProps [index].isNeedUpdate) {
			generalSystemGUI.SetFloatContent (aCurProps [index], true);	
		} else {
			//刷新
			Control.packageManager.InitSelectProps (true, aCurProps [index].id, -1, -1, null);
		}
		return true;
	}

	//处理道具堆叠
	private void HandleStack (int i, int j)
	{
		//目的道具位置
		Control.packageManager.StackTWeiZhi = aCurProps [curPagePropsIndex [i] [j]].iWeiZhi;
		//道具类型设置前，个人堆叠类型不需要设置了堆叠方法里直接判断package序号，但是包裹之间移动仍然要设置并传给控制器
		Control.packageManager.TargetPackage = iPackage;
		
		//当前道具的操作者，正在拖动道具的包裹则被操作，也有大小写
		int iOperating = Control.packageManager.OperatingPackage;
		//目标包裹，当堆叠一个回原包裹是目标包裹是操作者，跨包裹时，哪个被选中谁是目标包裹，根据类型有大小写之分
		int iTarget = Control.packageManager.TargetPackage;
		
		//包裹里堆叠
		if (iOperating == 1 && iTarget == 1) {
			//个人故不写了
			Control.packageManager.StackType = 1;
		} else if (iOperating == 2 && iTarget == 2) {
			//仓库一样
			Control.packageManager.StackType = 2;
		} else if (iOperating == 1 && iTarget == 2) {
			//仓库包裹
			Control.packageManager.StackType = 3;
		} else if (iOperating == 2 && iTarget == 1) {
			//仓库包裹
			Control.packageManager.StackType = 4;
		}
		//判定目前拖动的道具位置是否为空，并且没有回到操作者原点，进行全部堆叠
		//三个数组都判断一遍没超出索引
		if (Control.packageManager.StackSWeiZhi != 0 && Control.packageManager.StackTWeiZhi != 0) {
			// StackType comes from the source and target packages: 1 to 1 gives 1, 2 to 2 gives 2,
			// 1 to 2 gives 3, 2 to 1 gives 4; other pairs keep the earlier value. Positions are
			// 1-based with 0 meaning none, so the stack runs only when both are set.
			Control.packageManager.StackProps (true, Control.packageManager.StackType, Control.packageManager.StackSWeiZhi, Control.packageManager.StackTWeiZhi, null);
		}
		
		// The drag state is cleared whether or not the stack ran.
		Freeden ();
	}

	//处理武将吞噬
	private void HandleSwallow (int i, int j)
	{		
		
		//目的道具位置
		Control.packageManager.StackTWeiZhi = aCurProps [curPagePropsIndex [i] [j]].iWeiZhi;
		//道具类型设置前，个人堆叠类型不需要设置了堆叠方法里直接判断package序号，但是包裹之间移动仍然要设置并传给控制器
		Control.packageManager.TargetPackage = iPackage;
		
		// Positions are 1-based, so 1 is subtracted to index generalPackageProps; a swallow
		// happens only when the target holds an item whose id differs from the source's.
		if (PackageManager.generalPackageProps [Control.packageManager.StackTWeiZhi - 1].id > 0 && 
		    PackageManager.generalPackageProps [Control.packageManager.StackSWeiZhi - 1].id != PackageManager.generalPackageProps [Control.packageManager.StackTWeiZhi - 1].id) {
			Control.generalManager.HandleGeneralSwallow (false, PackageManager.generalPackageProps [Control.packageManager.StackSWeiZhi - 1], 
			                                             PackageManager.generalPackageProps [Control.packageManager.StackTWeiZhi - 1], 0);
		}
		Freeden ();
	}

	//增加是否关闭包裹的焦点，防止gui被关闭，但是下面的界面还有监听影响
	public void SetFoucs (bool ok)
	{
		isFoucs = ok;
		// Losing focus ends any drag, so a press held while the GUI closes leaves no dragged item
		// behind.
		if (!ok) {
			//解决问题：当按下按钮，鼠标移动，关闭界面时松开鼠 显示动画*标时要释放
			Freeden ();
		}
	}

	//判定正确后释放内存（归位是设置单个道具框内部，不在此内）
	private void Freeden ()
	{		
		// Parks the pointer at (-500,-500), off a grid laid out at non-negative coordinates, so
		// the highlight checks stop matching until the next sample, then empties both overlay
		// rects and clears the shared drag state in PackageManager.
		mouseposition.x = -500;
		mouseposition.y = -500;
		isendmove = false;
		grayCoverRect = new Rect ();
		moveToImgRect = new Rect ();
		Control.packageManager.MoveProps = null;
		Control.packageManager.StackSWeiZhi = 0;
		Control.packageManager.StackTWeiZhi = 0;
	}
	//对于归位不移动，鼠标不动
	private void FreeSelf ()
	{
		// Same local reset as Freeden, but MoveProps and the positions in PackageManager are left
		// as they are.
		mouseposition.x = -500;
		mouseposition.y = -500;
		isendmove = false;
		grayCoverRect = new Rect ();
		moveToImgRect = new Rect ();
	}
	public int GetCurPage {
		get {
			return curPage;
		}
	}

	public int GetMaxPage {
		get {
			return maxPage;
		}
	}

	public int GetPageCount {
		get {
			return PageCount;
		}
	}

	public Props GetCurPagePropsByIndex (int row, int col)
	{
		// Valid rows and columns come from the current page grid; every row has colcount entries,
		// so row 0 gives the width.
		if (row < 0 || row >= curPagePropsIndex.Length) {
			return null;
		}
		if (col < 0 || col >= curPagePropsIndex [0].Length) {
			return null;
		}
		
		// Negative markers (-1, -2, -3) mark cells without an item and return null.
		if (aCurProps == null || curPagePropsIndex [row] [col] < 0 || curPagePropsIndex [row] [col] >= aCurProps.Length) {
			return null;
		}
		return aCurProps [curPagePropsIndex [row] [col]];
	}
}
