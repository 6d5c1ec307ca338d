// Stand-in for the Native Share plugin for Unity, with only the members that the scripts in src/ use.
// There is no share sheet: Share prints the file, the subject and the text it would share on one line.
using System;

public class NativeShare
{
    private string file = "";
    private string subject = "";
    private string text = "";

    public NativeShare AddFile(string filePath)
    {
        file = filePath;
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Console.WriteLine("Share " + file + " | " + subject + " | " + text);
    }
}
