/*
 * Parses comma-separated text resources under Levels/ into Level and Category records, one per
 * line. InitLevels replaces the static Levels list that LevelScene searches by LevelId.
 * GetCategories returns a fresh list for the category menu.
 */
using Assets.Scripts;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LevelDataManager
{
    private const string teststring = "ŪDENS,water";

    public static List<Level> Levels;
    
    public static void InitLevels(int CategoryId)
    {
        // The list is replaced before loading, so an empty resource leaves it empty rather than
        // keeping the previous category.
        Levels = new List<Level>();

        var source = Resources.Load("Levels/" + CategoryId) as TextAsset;

        var text = source.text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        // Splits on either line ending, so CRLF and LF files parse the same way.
        var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);


        foreach (var line in lines) {
            Levels.Add(GenerateLevel(line));
        }


    }

    private static Level GenerateLevel(string line)
    {
        var cells = line.Split(',');

        // Columns are letters, answer, picture base name, category id. Levels.Count counts lines
        // already added, and the offset comes from GlobalData.CurrentCategory rather than
        // InitLevels' argument, so that must be set first; e.g. the third line with
        // CurrentCategory 2 gets 2 + 18 + 1 = 21.
        return new Level()
        {
            LevelId = Levels.Count + (GlobalData.CurrentCategory - 1) * 18 + 1,
            Letters = cells[0],
            TheWord = cells[1],
            PicturePathBaseName = cells[2],
            CategoryId = Int32.Parse(cells[3]),
        };
    }

    public static List<Category> GetCategories(int PackNumber)
    {
        List<Category> Categories = new List<Category>();
        var source = Resources.Load("Levels/Categories" + PackNumber) as TextAsset;

        var text = source.text;

        // An empty resource yields null here, not an empty list.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

        foreach (var line in lines)
        {
            Categories.Add(GenerateCategory(line));
        }

        return Categories;
    }
        private static Category GenerateCategory(string line)
        {
            var cells = line.Split(',');

            return new Category()
            {
                Id = Int32.Parse(cells[0]),
                Name = cells[1],
            };

        }
}
