/*
 * Keeps three pools of line effects under the parent view's transform: dotted warning lines, slash
 * rays built from P_SlashRay, and power slash rays built from P_SlashRay_Fire. Init stores the
 * parent and depth and prewarms two inactive entries per pool, so it must run before any Show
 * call. Each Show method takes the first inactive entry, activates it and draws it between the two
 * points. When every entry is busy, it creates a new entry and appends it instead. An entry
 * becomes reusable once its GameObject is deactivated, as DotLine does at the end of its
 * animation.
 */
using System.Collections.Generic;
using UnityEngine;
using iSlash;
using GameSlash;

public class LineCompView
{
	public List<DotLine> Lines = new List<DotLine>();

	public List<FlashLine> FlashLines = new List<FlashLine>();

	public List<FlashLine> PowerFlashLines = new List<FlashLine>();

	public GameInfoView ViewContaier;

	public Material DotLineMaterial;

	private Transform _lineParent;

	public float ZValue;

	public void Init(Material material, GameInfoView parent, float z)
	{
		DotLineMaterial = material;
		ViewContaier = parent;
		_lineParent = ViewContaier.gameObject.transform;
		ZValue = z;
		// Two entries per pool are made up front and deactivated, so the first Show calls reuse
		// them.
		for (int i = 0; i < 2; i++)
		{
			DotLine dotLine = CreateDotline();
			dotLine.gameObject.SetActive(false);
			Lines.Add(dotLine);
		}
		for (int j = 0; j < 2; j++)
		{
			FlashLine flashLine = CreateFlashLine();
			flashLine.gameObject.SetActive(false);
			FlashLines.Add(flashLine);
		}
		for (int k = 0; k < 2; k++)
		{
			FlashLine powerFlashLine = CreatePowerFlashLine();
			powerFlashLine.gameObject.SetActive(false);
			PowerFlashLines.Add(powerFlashLine);
		}
	}

	public void ShowDotLine(Vector2 point1, Vector2 point2)
	{
		DotLine dotline = GetDotline();
		dotline.Warning(point1, point2);
	}

	public void ShowSlashLine(Vector2 point1, Vector2 point2)
	{
		FlashLine slashLine = GetSlashLine();
		slashLine.Show(point1, point2);
	}

	public void ShowPowerLine(Vector2 point1, Vector2 point2)
	{
		FlashLine powerSlashLine = GetPowerSlashLine();
		powerSlashLine.Show(point1, point2);
	}

	private DotLine GetDotline()
	{
		foreach (DotLine line in Lines)
		{
			GameObject gameObject = line.gameObject;
			// activeSelf is the entry's own flag, so deactivating the parent does not free its
			// lines.
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				return line;
			}
		}
		// When all entries are active, the pool grows by one, and the new entry is used at once.
		DotLine dotLine = CreateDotline();
		Lines.Add(dotLine);
		return dotLine;
	}

	private DotLine CreateDotline()
	{
		DotLine dotLine = new DotLine(ZValue, DotLineMaterial);
		GameObject gameObject = dotLine.gameObject;
		gameObject.name = "Dashline";
		// Parenting to the view makes the line move with it; ZValue sets its depth in
		// DotLine.Warning.
		gameObject.transform.SetParent(_lineParent);
		return dotLine;
	}

	private FlashLine GetSlashLine()
	{
		foreach (FlashLine flashLine in FlashLines)
		{
			GameObject gameObject = flashLine.gameObject;
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				return flashLine;
			}
		}
		FlashLine newLine = CreateFlashLine();
		FlashLines.Add(newLine);
		return newLine;
	}

	private FlashLine CreateFlashLine()
	{
		GameObject prefab = (GameObject)GameBattleResource.BattleResource.GetAsset("P_SlashRay");
		GameObject gameObject = Object.Instantiate(prefab);
		gameObject.name = "Slash-Ray ";
		gameObject.transform.parent = _lineParent;
		// The prefab root is expected to carry a FlashLine; otherwise GetComponent returns null.
		return gameObject.GetComponent<FlashLine>();
	}

	private FlashLine GetPowerSlashLine()
	{
		foreach (FlashLine powerFlashLine in PowerFlashLines)
		{
			GameObject gameObject = powerFlashLine.gameObject;
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				return powerFlashLine;
			}
		}
		FlashLine flashLine = CreatePowerFlashLine();
		PowerFlashLines.Add(flashLine);
		return flashLine;
	}

	private FlashLine CreatePowerFlashLine()
	{
		GameObject prefab = (GameObject)GameBattleResource.BattleResource.GetAsset("P_SlashRay_Fire");
		GameObject gameObject = Object.Instantiate(prefab);
		gameObject.name = "Slash-Ray_Power ";
		gameObject.transform.parent = _lineParent;
		return gameObject.GetComponent<FlashLine>();
	}
}
