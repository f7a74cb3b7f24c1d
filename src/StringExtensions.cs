/*
 * Splits strings into fixed-size chunks and formats a digit string with a unit after each
 * four-digit group. JpDigit depends on SubstringAtCountRetString reading from the right, so chunk
 * i is the group for jpUnitArray[i].
 */
using System;
using System.Collections.Generic;



public static class StringExtensions
{

    /// <summary>
    /// 万単位文字列を返す
    /// </summary>
    static private string[] jpUnitArray = new string[] 
	{string.Empty, "万", "亿", "兆" , "京" , "垓" , "秭" , "穰" , "沟" , "润" , "正" , "载" , "极" , "恒河沙" , "阿僧祇" ,
		"那由他" , "不可思议" , "无量大数" };


    /// <summary>
    /// JPのデジット化した文字を返す
    /// </summary>
    static public string JpDigit(this string self, bool isLast = true)
    {
        string resultSelfStr = string.Empty;

        var items = self.SubstringAtCountRetString(4, isLast);
        // False until a group other than "0000" is seen from the low end, so only trailing zero
        // groups are dropped: "12340000" gives "1234" plus jpUnitArray[1], and an all-zero string
        // gives an empty string.
        bool isOk = false;

        for (int i = 0; i < items.Length; i++)
        {
            switch (i)
            {
                case 0:
                    if (items[i] != "0000" || isOk)
                    {
                        isOk = true;
                        resultSelfStr = items[i] + resultSelfStr;
                    }
                    break;

                default:
                    if (items[i] != "0000" || isOk)
                    {
                        isOk = true;
                        // Prepending puts the highest group first.
                        resultSelfStr = items[i] + jpUnitArray[i] + resultSelfStr;
                    }
                    break;
            }
        }

        return resultSelfStr;
    }


    /// <summary>
    /// 文字列を指定の文字列でカウントで分解する
    /// </summary>
    public static string[] SubstringAtCountRetString(this string self, int count, bool isLast = false)
    {
        var items = new List<string>();
        int length = self.Length;
        // Chunk count rounded up: length 10, count 4 gives 3.
        int endNum = (int)Math.Ceiling((double)length / count);
        int num = count;

        for (int i = 0; i < endNum; i++)
        {
            int startNum = 0;

            if (isLast)
            {
                num = count;
                // Chunk i starts count*(i+1) from the end; a negative start becomes 0 with a
                // shorter length. Length 10, count 4: starts 6, 2, then 0 with length 2.
                startNum = length - count * (i + 1);

                if (startNum < 0)
                {
                    num += startNum;
                    startNum = 0;
                }
            }
            else
            {
                startNum = count * i;
            }

            // アウト
            if (self.Length <= startNum)
            {
                break;
            }

            // オーバーエラー(strSelf.Length - 1 以下じゃなくてはならない)
            if (self.Length < startNum + count)
            {
                items.Add(self.Substring(startNum));
            }
            else
            {
                items.Add(self.Substring(startNum, num));
            }
        }

        return items.ToArray();
    }

    /// <summary>
    /// 文字列を指定の文字列数で分解する
    /// </summary>
    /// <param name="iCount">文字列数</param>
    /// <param name="isLast">trueで後ろから始める</param>
    public static int[] SubstringAtCountRetInt(this string strSelf, int iCount, bool isLast = false)
    {
        // Same chunking as SubstringAtCountRetString, but each chunk goes through int.Parse, which
        // throws on non-digits; "0012" becomes 12.
        List<int> intLst = new List<int>();

        int iLen = strSelf.Length;
        int iEnd = (int)Math.Ceiling((double)iLen / iCount);
        int iNum = iCount;

        for (int i = 0; i < iEnd; i++)
        {
            int iStart = 0;

            if (isLast)
            {
                iNum = iCount;
                iStart = iLen - iCount * (i + 1);

                if (iStart < 0)
                {
                    iNum += iStart;
                    iStart = 0;
                }
            }
            else
            {
                iStart = iCount * i;
            }

            // アウト
            if (strSelf.Length <= iStart)
            {
                break;
            }

            // オーバーエラー(strSelf.Length - 1 以下じゃなくてはならない)
            if (strSelf.Length < iStart + iCount)
            {
                intLst.Add(int.Parse(strSelf.Substring(iStart)));
            }
            else
            {
                intLst.Add(int.Parse(strSelf.Substring(iStart, iNum)));
            }
        }

        return intLst.ToArray();
    }
}
