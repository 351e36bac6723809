/*
 * One copy job: source path, destination path and the WWW that reads the source.
 */
using UnityEngine;

class ExtractInfo
{
    public string infile;
     public string outfile;
    public WWW www;
    public void StartExtract()
    {
        www = new WWW(infile);
    }
}
