/*
 * Builds a hand-assessment report PDF with sharpPDF. buildPDFPosturography starts the buildPDF
 * coroutine, which picks the title language, creates a cover page, then adds one page per exercise
 * pair with at least one finished flag. Each page gets the background image, a chart image from
 * paths and a title from addTitle. Each image load is awaited before the next; once the document
 * is written to buildpath, pdfDone on the SResultados component of the same object is set to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using sharpPDF;
using sharpPDF.Enumerators;
public class pdfBuilder : MonoBehaviour
{

    //Your pdfColors
    private pdfColor GARTARO_White = new pdfColor("ffffff");

    /// <summary>
    /// Index into addTitle's string pairs: 0 picks the first (Spanish) text and 1 the second
    /// (English).
    /// </summary>
    private int language;

    /// <summary>
    /// This function returns the size of an image based on its ratio and the given maximum size point.
    /// </summary>
    /// <returns>The image size.</returns>
    /// <param name="path">Path.</param>
    /// <param name="size">Size.</param>
    private Vector2 GetImageSize(string path, Vector2 size)
    {
        Texture2D texture = new Texture2D(1, 1);
        byte[] bytes = System.IO.File.ReadAllBytes(path);
        texture.LoadImage(bytes);
        //Obtengo el ratio de la imagen.
        Vector2 imageRatio = new Vector2(texture.width, texture.height);
        //Tengo que escalar.
        float ratioparcial = imageRatio.x / imageRatio.y;

        int newWidth = (int)(size.x - 20);
        int newHeight = (int)(size.y / ratioparcial);

        return new Vector2(newWidth, newHeight);
    }

    private Vector2 GetImageSize(string path, pdfPage PatientPage)
    {
        
        
            Texture2D texture = new Texture2D(1, 1);
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            texture.LoadImage(bytes);
            //Obtengo el ratio de la imagen.
            Vector2 imageRatio = new Vector2(texture.width, texture.height);
            //Tengo que escalar.
            float ratioparcial = imageRatio.x / imageRatio.y;

            int newWidth = PatientPage.width - 20;
            int newHeight = (int)(newWidth / ratioparcial);

            return new Vector2(newWidth, newHeight);
        

    }

    private Vector2 GetImageSize(string path)
    {
        
        
            Texture2D texture = new Texture2D(1, 1);
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            texture.LoadImage(bytes);
            Vector2 realSize = new Vector2(texture.width, texture.height);

            return realSize;
        

    }

    public void buildPDFPosturography(string resourcespath, bool[] ExerciseFinished, string[] paths, string background, string buildpath)
    {
        StartCoroutine(buildPDF(resourcespath, ExerciseFinished, paths, background, buildpath));
    }

    private IEnumerator buildPDF(string resourcespath, bool[] ExerciseFinished, string[] paths, string background, string buildpath)
    {

        // leng 0 maps to language 1 and leng 1 to language 0; any other value leaves language as
        // it was, which is 0 on first use.
        switch (EstadoJuego.estadoJuego.leng)
        {
            case 0:
                language = 1;
                break;
            case 1:
                language = 0;
                break;
        }


        pdfDocument myDoc = new pdfDocument("Hand assessment", "VALORA", false);

        //Creamos el template pdfPAge
        int PageWidth = 1920;
        // Portrait size: 1920 / 0.7070707 gives 2715, about √2 times the width; addPage takes
        // height before width, as in createPage.
        int PageHeight = (int)(PageWidth / 0.7070707f);
        pdfPage PatientPage = myDoc.addPage(PageHeight, PageWidth);

        // Chart images are placed at this point on every page.
        int posX = 40;
        int posY = 1035;

        // The background is added first so later images draw over it.
        yield return StartCoroutine(PatientPage.newAddImage("FILE://" + background, 0, 0));
        yield return StartCoroutine(PatientPage.newAddImage("FILE://" + paths[0], posX, posY));
        addTitle(PatientPage, new string[] { "Informe de valoración de la mano", "Hand Assessment report" });

        string path = resourcespath + "/" + "logo_informe.jpg";
        // The logo is placed 250 units in from the page's width and height.
        yield return StartCoroutine(PatientPage.newAddImage("FILE://" + path,  PatientPage.width - 250, PatientPage.height - 250));

        // Flags come in pairs: 0–1 add the paths[1] page, 2–3 the paths[2] page and 4–5 the
        // paths[3] page, so ExerciseFinished needs six entries and paths needs four.
        if (ExerciseFinished[0] || ExerciseFinished[1])
        {
            pdfPage TapPage = myDoc.addPage(PageHeight, PageWidth);

            yield return StartCoroutine(TapPage.newAddImage("FILE://" + background, 0, 0));
            yield return StartCoroutine(TapPage.newAddImage("FILE://" + paths[1], posX, posY));
            addTitle(TapPage, new string[] { "Toques", "Tapping" });
        }

        if (ExerciseFinished[2] || ExerciseFinished[3])
        {
            pdfPage TapPage = myDoc.addPage(PageHeight, PageWidth);

            yield return StartCoroutine(TapPage.newAddImage("FILE://" + background, 0, 0));
            yield return StartCoroutine(TapPage.newAddImage("FILE://" + paths[2], posX, posY));
            addTitle(TapPage, new string[] { "Flexo-extensión", "Flexo-extension" });
        }


        if (ExerciseFinished[4] || ExerciseFinished[5])
        {
            pdfPage TapPage = myDoc.addPage(PageHeight, PageWidth);

            yield return StartCoroutine(TapPage.newAddImage("FILE://" + background, 0, 0));
            yield return StartCoroutine(TapPage.newAddImage("FILE://" + paths[3], posX, posY));
            addTitle(TapPage, new string[] { "Coordinación", "Coordination" });
        }


        // Written only after every awaited image load finishes, so the file holds all pages.
        myDoc.createPDF(buildpath);

        GetComponent<SResultados>().pdfDone = true;

    }
    //Retuns an A4 oriented and styled pdfPage
    private pdfPage createPage(pdfDocument myDoc)
    {
        return myDoc.addPage(842, 595);
    }

    //Function that creates the header table
    private void addPatientTable(pdfPage page, string resourcespath)
    {
        //Table config
        int y = 100; int x = 55;
        pdfTable table = new pdfTable();

        //Creamos la columna
        switch (language)
        {
            case 0:
                table.tableHeader.addColumn(new pdfTableColumn("Informe de valoración de la mano", predefinedAlignment.Left, (page.width / 12 * 25) - x));
                break;
            case 1:
                table.tableHeader.addColumn(new pdfTableColumn("Hand Assessment report", predefinedAlignment.Left, (page.width / 12 * 25) - x));
                break;

        }


        table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.HelveticaBold, 36, new pdfColor(predefinedColor.Gray), GARTARO_White);
        //Border style
        table.borderSize = 0;
        table.borderColor = GARTARO_White;
        table.cellpadding = 15;

        //Add the table to the page
        page.addTable(table, x, page.height - y);
    }

    /// <summary>
    /// Both switch branches add the same column: the text in languages at the current language
    /// index, half the page width minus 60 wide. A language value outside 0 and 1 adds no column.
    /// </summary>
    private void addTitle(pdfPage page, string[] languages)
    {
        
        // The title table sits 60 units in from the left and 60 below the page height.
        int y = 60; int x = 60;
        pdfTable table = new pdfTable();

        switch (language)
        {
            case 0:
                table.tableHeader.addColumn(new pdfTableColumn(languages[language], predefinedAlignment.Left, (page.width / 2) - x));
                break;
            case 1:
                table.tableHeader.addColumn(new pdfTableColumn(languages[language], predefinedAlignment.Left, (page.width / 2) - x));
                break;

        }


        table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.HelveticaBold, 46, new pdfColor(predefinedColor.Gray), GARTARO_White);
        //Border style
        table.borderSize = 0;
        table.borderColor = GARTARO_White;
        table.cellpadding = 15;

        //Add the table to the page
        page.addTable(table, x, page.height - y);
    }

    //Sets the styles to the tables
    private void TableSetStyle(pdfTable table)
    {
        table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.Helvetica, 36, new pdfColor(predefinedColor.DarkBlue), GARTARO_White);
        table.rowStyle = new pdfTableRowStyle(predefinedFont.Helvetica, 10, GARTARO_White, new pdfColor(predefinedColor.DarkBlue));
        table.alternateRowStyle = table.rowStyle;

        table.cellpadding = 10;
        //Border style
        table.borderSize = 0;
        table.borderColor = new pdfColor(predefinedColor.DarkBlue);
    }
}
