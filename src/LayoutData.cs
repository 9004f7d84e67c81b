/*
 * Loads a rectangle layout from a binary file under "Layout/". The file holds a canvas width and
 * height, then an id-keyed table of rectangles, then an id-keyed table of image names, all read in
 * one pass through ReadFile.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayoutData
{
	public Dictionary<int, Rect> rectsDict;
	public Dictionary<int, string> imageNameDict;
	
	public int width;
	public int height;
	public int rectNumber;
	public int imageNumber;
	
	public LayoutData(string file)
	{
		ReadFile readFile  = new ReadFile("Layout/" + file);

		width = readFile.GetInt();
		height = readFile.GetInt();

		// The two counts are read as shorts and every other number as an int. Values are read by
		// position, so this order must match the file exactly.
		rectNumber = readFile.GetShort();
		rectsDict = new Dictionary<int, Rect>() ;
		for(int i = 0; i < rectNumber; i++)
		{
			int id =  readFile.GetInt();
			int x = readFile.GetInt();
			int y = readFile.GetInt();
			// These locals shadow the width and height fields only inside the loop, so the fields
			// keep the canvas size read above.
			int width = readFile.GetInt();
			int height = readFile.GetInt();
			// A repeated id overwrites the earlier rectangle instead of throwing.
			rectsDict[id] = new Rect(x,y,width,height);
		}
		
		imageNumber = readFile.GetShort();
		imageNameDict = new Dictionary<int, string>();
		for( int i = 0; i < imageNumber; i++)
		{
			int id =  readFile.GetInt();
			string picName = readFile.GetString();
			imageNameDict[id] = picName;
		}
		
		readFile.Close();
		readFile = null;
	}
}
