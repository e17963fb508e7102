/*
 * Static helpers: an MD5 hex digest, masking of a number string, and pass-through calls to
 * ArchiveManager for paging and for deleting the current archive.
 */
using UnityEngine;

public class DataEncrypt : MonoBehaviour {

    public static string Md5Sum(string input)
    {
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(bytes);
        md5.Dispose();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "x2" writes each byte as two lowercase hex digits, turning the 16-byte hash into a
            // 32-character string.
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }

    public static string ReplaceNum(string num)
    {
        // Replaces the characters at indices 3 to 7 with '*', so "13812345678" becomes
        // "138*****678"; shorter strings are masked only up to their length.
        for (int i = 3; i < 8 && i < num.Length; i++)
        {
            num = num.Remove(i, 1).Insert(i, "*");
        }
        return num;
    }

    public static void PreviousPage()
    {

        ArchiveManager.Instance.PreviousPage();
    }

    public static void NextPage()
    {
        ArchiveManager.Instance.NextPage();
    }

    public static void DeletOBJ()
    {
        string theOBJ = ArchiveManager.Instance.currentOBJ;
        Debug.Log("DelteOBJName：" + theOBJ);
        ArchiveManager.Instance.DeleteArchivaAndFile(theOBJ);

    }
}
