/*
 * Data access for the app over the SQLite database "optikus2". Each public method builds an SQL
 * string, escapes text values through Kacir, runs it with SqliteDatabase.ExecuteQuery, and maps
 * the DataTable rows into model objects or into static lists on mydata. The list readers
 * (GetKitaplar, GetUniteler, GetTestler) write into mydata instead of returning a value. Some
 * methods open their own connection, while others use the sqlDB field, which only GetKitaplar,
 * OgrencileriGetir, OgrenciGetir, OgrenciSil, OgrenciEkle and Guncelmi assign, so one of those has
 * to run first. A test is stored either as rows across Testler, Bolum, Alan and Soru, which
 * TestGetir reads back, or as marker-delimited text in Testler.adi, which TestGetir2 and
 * TestGetir3 parse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DatabaseManager : MonoBehaviour {

    /// <summary>
    /// Shared connection for the delete and insert methods, TestGetir and SorulariGetir; it stays
    /// null until one of the assigning methods has run.
    /// </summary>
    SqliteDatabase sqlDB;

    void Start() {

    }
    void Update() {

    }
		/// <summary>
		/// Fills mydata.kitaplar with each distinct kitapadi whose uniteadi equals brans. The list
		/// is emptied first, so it ends empty when nothing matches. This method also assigns the
		/// shared sqlDB field.
		/// </summary>
		public void GetKitaplar(string brans)
		{
        sqlDB = new SqliteDatabase("optikus2");

        mydata.kitaplar.Clear();
        DataTable result = sqlDB.ExecuteQuery("Select DISTINCT kitapadi from Testler where uniteadi='"+Kacir(brans)+"'");
        
        foreach (DataRow row in result.Rows)
        {
            mydata.kitaplar.Add(new secimClass
            {
                Kitap = (string)row["kitapadi"]
            });
        }
    }
    
    /// <summary>
    /// Rebuilds mydata.uniteler from the distinct uniteadi values. The column is aliased to
    /// "unite", which is the key read from each row.
    /// </summary>
    public void GetUniteler()
    {
        mydata.uniteler.Clear();
        // Clear empties the previous list object for any holder still referencing it, and then a
        // fresh list replaces the static reference.
        mydata.uniteler = new List<secimClass>();
        SqliteDatabase db = new SqliteDatabase("optikus2");

        DataTable result = db.ExecuteQuery("Select distinct uniteadi as unite from Testler");
        foreach (DataRow row in result.Rows)
        {
            mydata.uniteler.Add(new secimClass
            {
                Unite = (string)row["unite"]
            });
        }
    }

    /// <summary>
    /// Reads secim from the first ayarlar row. It returns string.Empty when the table has no rows
    /// or the value is null.
    /// </summary>
    public string getSecim()
    {
        SqliteDatabase db = new SqliteDatabase("optikus2");
        DataTable result = db.ExecuteQuery("Select secim from ayarlar");
        if (result.Rows.Count > 0)
        {
            // result[0] goes through the DataTable indexer to Rows[0]. A missing column comes back
            // null from the DataRow indexer and is turned into string.Empty below.
            string s = (string)result[0]["secim"];
            if (s != null)
            {
                return s;
            }
            else
                return string.Empty;
        }
        else return string.Empty;
    }
    /// <summary>
    /// Loads the Testler row with the given testkodu into mydata.testyeni. When several rows share
    /// the code, only the first is used.
    /// </summary>
    public void GetTest(string testkodu)
    {
        SqliteDatabase db = new SqliteDatabase("optikus2");

        // mydata.testler is emptied here even though this method fills only testyeni.
        mydata.testler.Clear();
        DataTable result = db.ExecuteQuery("Select * from Testler where testkodu='" + Kacir(testkodu) + "'");
        
        DataRow row;
        // Needs at least one match: with no rows, Rows[0] throws ArgumentOutOfRangeException.
        row = result.Rows[0];
            mydata.testyeni = new secimClass
            {
                Id=(int)row["id"],
                Kitap = (string)row["kitapadi"],
                Unite = (string)row["uniteadi"],
                Test = (string)row["testadi"],
                data = (string)row["adi"],
                testno = (string)row["testkodu"]
            };
    }
    /// <summary>
    /// With no WHERE clause, secim is overwritten in every ayarlar row; getSecim reads it back from
    /// the first.
    /// </summary>
    public void setSecim(string secim)
    {
        SqliteDatabase db = new SqliteDatabase("optikus2");
        db.ExecuteQuery("UPDATE  ayarlar SET secim = '" + Kacir(secim) + "'");
    }
    /// <summary>
    /// Fills mydata.testler with every Testler row whose kitapadi equals kitap, mapping adi to data
    /// and testkodu to testno.
    /// </summary>
    public void GetTestler(string kitap)
    {
        SqliteDatabase db = new SqliteDatabase("optikus2");

        mydata.testler.Clear();
        DataTable result = db.ExecuteQuery("Select * from Testler where kitapadi='" + Kacir(kitap) + "'");
        foreach (DataRow row in result.Rows)
        {
            mydata.testler.Add(new secimClass
            {
                Id=(int)row["id"],
                Kitap = (string)row["kitapadi"],
                Unite = (string)row["uniteadi"],
                Test = (string)row["testadi"],
                data = (string)row["adi"],
                testno = (string)row["testkodu"]
            });
        }
    }



    #region :: Öğrenci Kodları ::

    /// <summary>
    /// Returns a new list of students ordered by adi. An empty table gives an empty list, never
    /// null, and mydata is not touched.
    /// </summary>
    public List<ogrenci> OgrencileriGetir()
    {
        List<ogrenci> listele = new List<ogrenci>();
        sqlDB = new SqliteDatabase("optikus2");
        DataTable result = sqlDB.ExecuteQuery("select * from ogrenciler order by adi asc");
        if (result.Rows.Count > 0)
        {
            for (int i = 0; i < result.Rows.Count; i++)
            {
                ogrenci o = new ogrenci();
                DataRow row;
                row = result.Rows[i];
                o.ogrenci_no = (string)row["no"];
                o.ad_soyad = (string)row["adi"];
                o.id = (int)row["id"];
                listele.Add(o);
            }
        }
        return listele;
    }

    /// <summary>
    /// Looks up one student by no. When nothing matches, it returns an ogrenci whose name and
    /// number are string.Empty rather than null; id is not set in either case.
    /// </summary>
    public ogrenci OgrenciGetir(string ogr_no)
    {
        sqlDB = new SqliteDatabase("optikus2");
        ogrenci o = new ogrenci();
        o.ad_soyad = string.Empty;
        o.ogrenci_no = string.Empty;
        DataTable result = sqlDB.ExecuteQuery("select * from ogrenciler where no='" + Kacir(ogr_no) + "' limit 1");

        if (result.Rows.Count > 0)
        {
            DataRow row;
            row = result.Rows[0];
            o.ogrenci_no = (string)row["no"];
            o.ad_soyad = (string)row["adi"];
        }
        return o;
    }

    /// <summary>
    /// The id is an int, so it is concatenated without quotes or escaping; an id with no row
    /// deletes nothing.
    /// </summary>
    public void OgrenciSil(int id)
    {
        sqlDB = new SqliteDatabase("optikus2");
        sqlDB.ExecuteQuery("Delete from ogrenciler where id = " + id);
    }

    /// <summary>
    /// Inserts only adi and no, leaving the id column for the database to assign.
    /// </summary>
    public void OgrenciEkle(ogrenci ogr)
    {
        sqlDB = new SqliteDatabase("optikus2");
        sqlDB.ExecuteQuery("Insert into ogrenciler (adi,no) VALUES ('" + Kacir(ogr.ad_soyad) + "','" + Kacir(ogr.ogrenci_no) + "')");

    }

    #endregion

    /// <summary>
    /// Returns true only when the tarih in the first ayarlar row equals the argument exactly as a
    /// string. Example: stored "X" against "X" gives true. With an empty ayarlar table the stored
    /// value stays string.Empty, so only an empty argument returns true. It also assigns sqlDB for
    /// GuncellemeYenile and the delete methods.
    /// </summary>
    public bool Guncelmi(string tarih)
    {
        sqlDB = new SqliteDatabase("optikus2");
        DataTable result;
        string database_tarih=string.Empty;
        result = sqlDB.ExecuteQuery("SELECT * FROM ayarlar");
        if (result.Rows.Count > 0)
        {
            DataRow row;
            row = result.Rows[0];
            database_tarih = (string)row["tarih"];
        }
            Debug.Log(database_tarih+ " - " + tarih);
        if (database_tarih == tarih)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes tarih into every ayarlar row through the sqlDB field, so a method that assigns sqlDB
    /// must run first. The returned table is not used.
    /// </summary>
    public void GuncellemeYenile(string tarih)
    {
        DataTable result = sqlDB.ExecuteQuery("UPDATE ayarlar SET tarih='" + Kacir(tarih)+"'");
    }

    /// <summary>
    /// Empties all of Testler through sqlDB. This and the next four delete methods all need sqlDB
    /// assigned beforehand.
    /// </summary>
    public void TestleriSil()
    {
        sqlDB.ExecuteQuery("DELETE FROM Testler");
        Debug.Log("Testler silindi");
    }
    public void BolumleriSil()
    {
        sqlDB.ExecuteQuery("DELETE FROM Bolum");
        Debug.Log("Bölümler silindi");
    }
    public void AlanlariSil()
    {
        sqlDB.ExecuteQuery("DELETE FROM Alan");
        Debug.Log("Alanlar silindi");
    }
    public void TestTypeSil()
    {
        sqlDB.ExecuteQuery("DELETE FROM Testtype");
        Debug.Log("TEsttype silindi");

    }
    public void SoruSil()
    {
        sqlDB.ExecuteQuery("DELETE FROM Soru");
        Debug.Log("Sorular silindi");
    }


    #region ::Güncelleme TestType::

    /// <summary>
    /// Returns the Testtype row whose data equals testkodu, or null when there is none. Stored
    /// integers map 1 to DÜZ/TEKCEVAP and 2 to YATAY/COKCEVAP; any other value leaves the mode as a
    /// new Alan has it.
    /// </summary>
    public TestType TestTypeGetir(string testkodu)
    {
        SqliteDatabase db = new SqliteDatabase("optikus2");
        string r = "Select * from Testtype where data='" + Kacir(testkodu) + "'";
        TestType type = null;
        DataTable result = db.ExecuteQuery(r);
        if (result.Rows.Count > 0)
        {
            DataRow row;
            row = result.Rows[0];
            type = new TestType();
            Alan alan = new Alan();
            alan.X1 = (int)row["x1"];
            alan.X2 = (int)row["x2"];
            alan.Y1 = (int)row["y1"];
            alan.Y2 = (int)row["y2"];
            alan.KARAKTER = (string)row["karakter"];
            int alanmode = (int)row["alanmodu"];
            int cevapmode = (int)row["cevapmodu"];
            switch (alanmode)
            {
                case 1:
                    alan.ALAN_MODE = Alan.ALANMODE.DÜZ;
                    break;
                case 2:
                    alan.ALAN_MODE = Alan.ALANMODE.YATAY;
                    break;
            }

            switch (cevapmode)
            {
                case 1:
                    alan.CEVAP_MODE = Alan.CEVAPMODE.TEKCEVAP;
                    break;
                case 2:
                    alan.CEVAP_MODE = Alan.CEVAPMODE.COKCEVAP;
                    break;
            }
            // data is taken from the argument, which equals the stored value because of the WHERE
            // clause.
            type.data = testkodu;
            type.alan = alan;
            type.id = (int)row["id"];
            type.formTipi = (int)row["formtipi"];
        }
        return type;
    }
    /// <summary>
    /// Stores a TestType through the sqlDB field, using the reverse of TestTypeGetir's mode
    /// mapping. A mode outside the two cases is written as 0, which TestTypeGetir does not map.
    /// </summary>
    public void TestTypeEkle(TestType ttype)
    {

        int ALANMODE = 0;
        int CEVAPMODE = 0;
        switch (ttype.alan.ALAN_MODE)
        {
            case Alan.ALANMODE.DÜZ:
                ALANMODE = 1;
                break;
            case Alan.ALANMODE.YATAY:
                ALANMODE = 2;
                break;
        }

        switch (ttype.alan.CEVAP_MODE)
        {
            case Alan.CEVAPMODE.TEKCEVAP:
                CEVAPMODE = 1;
                break;
            case Alan.CEVAPMODE.COKCEVAP:
                CEVAPMODE = 2;
                break;
        }
        string q = "INSERT INTO  Testtype(x1,x2,y1,y2,karakter,alanmodu,cevapmodu,formtipi,data) VALUES(" + ttype.alan.X1 + "," + ttype.alan.X2 + "," + ttype.alan.Y1 + "," + ttype.alan.Y2 + ",'" + Kacir(ttype.alan.KARAKTER) + "'," + ALANMODE + "," + CEVAPMODE + "," + ttype.formTipi + ",'" + Kacir(ttype.data) + "')";
        // Only UnityException is caught and logged; any other exception type reaches the caller,
        // and the insert methods below behave the same way.
        try
        {
            sqlDB.ExecuteQuery(q);
        }
        catch (UnityException e)
        {
            Debug.Log(e.ToString());
        }

    }
    #endregion


    #region ::Yeni Oluşturan Test::

    /// <summary>
    /// Inserts the test header into Testler. testBaslik goes into kitapadi, which TestGetir reads
    /// back into testBaslik.
    /// </summary>
    public void TestEkle(Test t)
    {
        string q = "INSERT INTO  Testler(adi,testtipi,kitapadi,testkodu,testtipbilgisi,etiket) VALUES('" + Kacir(t.testAdi) + "','" + Kacir(t.testTipi) + "','" + Kacir(t.testBaslik) + "','" + Kacir(t.testKodu) + "','" + Kacir(t.testTipiBilgisi) + "','" + Kacir(t.etiket) + "')";
        try
        {
            sqlDB.ExecuteQuery(q);
        }
        catch (UnityException e)
        {
            Debug.Log(e.ToString());
        }
    }
    /// <summary>
    /// Inserts one Alan for testno into the table that TestGetir reads ordered by sira. Any
    /// ALAN_MODE other than DÜZ and any CEVAP_MODE other than TEKCEVAP are written as 2, which is
    /// how TestGetir reads them back.
    /// </summary>
    public void AlanEkle(Alan a, string testno)
    {
        int alan_mode;
        int cevap_mode;
        if (a.ALAN_MODE == Alan.ALANMODE.DÜZ)
        {
            alan_mode = 1;
        }
        else
        {
            alan_mode = 2;
        }

        if (a.CEVAP_MODE == Alan.CEVAPMODE.TEKCEVAP)
        {
            cevap_mode = 1;
        }
        else
        {
            cevap_mode = 2;
        }
        string q = "INSERT INTO  Alan(X1,X2,Y1,Y2,karakterler,alanmode,cevapmode,testkodu,sira) VALUES(" + a.X1 + "," + a.X2 + "," + a.Y1 + "," + a.Y2 + ",'" + Kacir(a.KARAKTER) + "'," + alan_mode + "," + cevap_mode + ",'" + Kacir(testno) + "'," + a.SIRA + ")";
        try
        {
            sqlDB.ExecuteQuery(q);
        }
        catch (UnityException e)
        {
            Debug.Log(e.ToString());
        }


    }
    /// <summary>
    /// Inserts a Bolum row with bolumSira stored in sira; TestGetir later passes that value to
    /// SorulariGetir as the bolumid to match. kitapcikturu is not written here.
    /// </summary>
    public void BolumEkle(Bolum b, string testno)
    {
        string q = "INSERT INTO  Bolum(testkodu,adi,cevapanahtari_A,cevapanahtari_B,cevapformulu,bolumtipi,sira)"
                  + "VALUES('" + Kacir(testno) + "','" + Kacir(b.bolumAdi) + "','" + Kacir(b.bolumCevapAnahtari_A) +
                  "','" + Kacir(b.bolumCevapAnahtari_B) + "','" + Kacir(b.bolumCevapFormulu) + "'," + b.bolumTipi + "," + b.bolumSira + ")";
        try
        {
            sqlDB.ExecuteQuery(q);
        }
        catch (UnityException e)
        {
            Debug.Log(e.ToString());
        }
    }
    /// <summary>
    /// Inserts one Soru, storing soruBolumId in bolumid. For TestGetir to attach the question, that
    /// value must equal the owning Bolum's bolumSira, not its id. Example: a Bolum saved with
    /// bolumSira 2 collects the Soru rows with bolumid 2 and the same testno.
    /// </summary>
    public void SoruEkle(Soru s, string testno)
    {
        string q = "INSERT INTO  Soru(bolumid,soruno,kazanim,video,joker,testno)" +
                 "VALUES(" + s.soruBolumId + "," + s.soruNo + ",'" + Kacir(s.soruKazanim) + "','" + Kacir(s.soruVideo) + "','" + Kacir(s.soruJoker) + "','" + Kacir(testno) + "')";
        try
        {
            sqlDB.ExecuteQuery(q);
        }
        catch (UnityException e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Inserts a Testler row with only adi and testkodu, the shape that TestGetir2 and TestGetir3
    /// parse from adi.
    /// </summary>
    public void SoruEkle3(string s, string testno)
    {
        string q = "INSERT INTO  Testler(adi,testkodu)" +
                 "VALUES('" + Kacir(s) + "','" + Kacir(testno) + "')";
        try
        {
            sqlDB.ExecuteQuery(q);
        }
        catch (UnityException e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Inserts one Testler row per Soru1 inside a single BEGIN/COMMIT transaction on sqlDB. Each
    /// row's code comes from sor.testNo.
    /// </summary>
    public void TestEkle5(List<Soru1> s, string testno)
    {
        sqlDB.ExecuteQuery("BEGIN");
        for (int i = 0; i < s.Count; i++)
        {
            Soru1 sor = s[i];
            string q = "INSERT INTO  Testler(adi,testkodu)" +
                     "VALUES('" + Kacir(sor.s) + "','" + Kacir(sor.testNo) + "')";
            try
            {
                sqlDB.ExecuteQuery(q);
            }
            catch (UnityException e)
            {
                Debug.Log(e.ToString());
            }
        }
        sqlDB.ExecuteQuery("COMMIT");
    }

    /// <summary>
    /// Inserts the Soru1 list into Testler on a fresh connection, using multi-row INSERT statements
    /// of at most 500 rows each. It fills kitapadi, testadi and uniteadi so that GetKitaplar,
    /// GetUniteler and GetTestler can find the rows.
    /// </summary>
    public void TestEkle4(List<Soru1> s, string testno)
    {
        SqliteDatabase sdb = new SqliteDatabase("optikus2");
        // Number of statements, rounded up. Example: 1201 items gives 1201 / 500 = 2, plus 1 for
        // the remainder of 201, so 3 batches cover indexes 0–499, 500–999 and 1000–1200. An empty
        // list gives 0 batches and no query.
        int loop = s.Count / 500;
        if (s.Count % 500 > 0)
        {
            loop++;
        }
        int baslangic = 0;
        int adet = 0;
        for (int j = 0; j < loop; j++)
        {
            string q = "INSERT INTO  Testler(adi,testkodu,kitapadi,testadi,uniteadi)" +
                    "VALUES";
            // adet is the exclusive end index of this batch: 500 past baslangic when that many
            // remain, otherwise the end of the list.
            if (s.Count - baslangic >= 500)
            {
                adet = baslangic + 500;
            }
            else
            {
                adet = s.Count;
            }
            for (int i = baslangic; i < adet; i++)
            {
                Soru1 sor = s[i];
                q += "('" + Kacir(sor.s) + "','" + Kacir(sor.testNo) + "','" + Kacir(sor.baslik) + "','" + Kacir(sor.adi) + "','"+Kacir(sor.ders)+"'),";
            }
            try
            {
                // Drops the comma left after the last VALUES tuple.
                q = q.Substring(0, q.Length - 1);
                sdb.ExecuteQuery(q);
            }
            catch (UnityException e)
            {
                Debug.Log(e.ToString());
            }
            // Advances by a full batch even after the last one; the loop count, not baslangic,
            // ends the loop.
            baslangic += 500;
        }
    }

    /// <summary>
    /// Inserts each Soru1's inner soru1 into Soru within a begin/end transaction on sqlDB; END is
    /// SQLite's synonym for COMMIT. testno comes from the outer Soru1, and nothing here catches
    /// exceptions.
    /// </summary>
    public void SoruEkle2(List<Soru1> sorular)
    {
        sqlDB.ExecuteQuery("begin");
        foreach (Soru1 s in sorular)
        {
            string q = "INSERT INTO  Soru(bolumid,soruno,kazanim,video,joker,testno)" +
                "VALUES(" + s.soru1.soruBolumId + "," + s.soru1.soruNo + ",'" + Kacir(s.soru1.soruKazanim) + "','" + Kacir(s.soru1.soruVideo) + "','" + Kacir(s.soru1.soruJoker) + "','" + Kacir(s.testNo) + "')";
            sqlDB.ExecuteQuery(q);
        }
        sqlDB.ExecuteQuery("end");
    }

    /// <summary>
    /// Parses a single Testler row, taken with LIMIT 1 and no ORDER BY, using the same
    /// marker-delimited reading as TestGetir2. Returns null when the table is empty.
    /// </summary>
    public Test TestGetir3()
    {
        Test test = null;
        List<Bolum> bolumler = new List<Bolum>();
        List<Alan> alanlar = new List<Alan>();
        string s = string.Empty;

        SqliteDatabase sqlDB = new SqliteDatabase("optikus2");
        string r = "Select * from Testler limit 1";
        DataTable result = sqlDB.ExecuteQuery(r);

        if (result.Rows.Count > 0)
        {
            foreach (DataRow row in result.Rows)
            {
                s = (string)row["adi"];
                s = s.Replace("\n", string.Empty);
                string[] testBilgisi = s.Split(new string[] { "((t))" }, StringSplitOptions.None);
                string[] tb = testBilgisi[1].Split('|');
                string[] testEtiket = s.Split(new string[] { "((e))" }, StringSplitOptions.None);
                string[] testAlan = s.Split(new string[] { "((a))" }, StringSplitOptions.None);
                string[] testBolum = s.Split(new string[] { "((b))" }, StringSplitOptions.None);
                string[] testSoru = s.Split(new string[] { "((s))" }, StringSplitOptions.None);
                string[] exTip = s.Split(new string[] { "((ex))" }, StringSplitOptions.None);
                test = new Test();
                test.testid = (int)row["id"];
                test.testKodu = (string)row["testkodu"];
                test.testAdi = tb[2];
                test.testTipi = tb[0];
                test.testBaslik = tb[3];
                test.testTipiBilgisi = exTip[1];
                test.etiket = testEtiket[1];

                for (int i = 1; i < testAlan.Length - 1; i++)
                {
                    string[] ayir = testAlan[i].Split('|');
                    Alan a = new Alan();
                    a.X1 = Convert.ToInt32(ayir[1]);
                    a.X2 = Convert.ToInt32(ayir[2]);
                    a.Y1 = Convert.ToInt32(ayir[3]);
                    a.Y2 = Convert.ToInt32(ayir[4]);
                    a.KARAKTER = ayir[6];
                    int aModu = Convert.ToInt32(ayir[5]);
                    int cModu = Convert.ToInt32(ayir[7]);
                    a.SIRA = Convert.ToInt32(ayir[0]);
                    if (aModu == 1)
                    {
                        a.ALAN_MODE = Alan.ALANMODE.DÜZ;
                    }
                    else
                    {
                        a.ALAN_MODE = Alan.ALANMODE.YATAY;
                    }
                    if (cModu == 1)
                    {
                        a.CEVAP_MODE = Alan.CEVAPMODE.TEKCEVAP;
                    }
                    else
                    {
                        a.CEVAP_MODE = Alan.CEVAPMODE.COKCEVAP;
                    }
                    alanlar.Add(a);
                }
                for (int i = 1; i < testBolum.Length - 1; i++)
                {
                    string[] ayir = testBolum[i].Split('|');
                    Bolum b = new Bolum();
                    b.bolumAdi = ayir[1];
                    b.bolumCevapAnahtari_A = ayir[2].Trim();
                    b.bolumCevapAnahtari_B = ayir[3];
                    b.bolumkitapcikTuru = string.Empty;
                    b.bolumCevapFormulu = ayir[4];
                    b.bolumTipi = Convert.ToInt32(ayir[5]);
                    b.bolumSira = Convert.ToInt32(ayir[0]);

                    Sorular sList = new Sorular();
                    for (int j = 1; j < testSoru.Length - 1; j++)
                    {
                        string[] sor = testSoru[j].Split('|');
                        if (sor[0] == b.bolumSira.ToString())
                        {
                            sList.Sorularim.Add(new Soru
                            {
                                soruBolumId = Convert.ToInt32(sor[0]),
                                soruNo = Convert.ToInt32(sor[1]),
                                soruKazanim = sor[2],
                                soruVideo = sor[3],
                                soruJoker = sor[4]
                            });
                        }
                    }
                    b.bolumSorulari = sList;
                    bolumler.Add(b);
                }
                test.testBolumler.Bolumlerim = bolumler;
                test.testFMT.ALANLAR = alanlar;
            }

        }
        return test;
    }
    /// <summary>
    /// Builds a Test from the Testler rows with the given testkodu, in id order, by parsing the
    /// marker-delimited text in adi. Returns null when no row matches. bolumler and alanlar live
    /// outside the loop, so with several rows the result has the last row's header plus the areas
    /// and sections of every row.
    /// </summary>
    public Test TestGetir2(string testno)
    {
        Test test = null;
        List<Bolum> bolumler = new List<Bolum>();
        List<Alan> alanlar = new List<Alan>();
        string s = string.Empty;

        SqliteDatabase sqlDB = new SqliteDatabase("optikus2");
        string r = "Select * from Testler where testkodu='" + Kacir(testno) + "' order by id asc";
        DataTable result = sqlDB.ExecuteQuery(r);

        if (result.Rows.Count > 0)
        {
            foreach (DataRow row in result.Rows)
            {
                s = (string)row["adi"];
                // Newlines are removed first so they cannot end up inside parsed fields.
                s = s.Replace("\n", string.Empty);
                // Segment 1 of the ((t)) split is the header: field 0 is testTipi, field 2 testAdi
                // and field 3 testBaslik, while field 1 is not read.
                string[] testBilgisi = s.Split(new string[] { "((t))" }, StringSplitOptions.None);
                string[] tb = testBilgisi[1].Split('|');
                // For ((e)) and ((ex)), segment 1 is the text between the first marker and the
                // next one, or the end, used as etiket and testTipiBilgisi. A missing marker makes
                // index 1 throw IndexOutOfRangeException.
                string[] testEtiket = s.Split(new string[] { "((e))" }, StringSplitOptions.None);
                string[] testAlan = s.Split(new string[] { "((a))" }, StringSplitOptions.None);
                string[] testBolum = s.Split(new string[] { "((b))" }, StringSplitOptions.None);
                string[] testSoru = s.Split(new string[] { "((s))" }, StringSplitOptions.None);
                string[] exTip = s.Split(new string[] { "((ex))" }, StringSplitOptions.None);
                test = new Test();
                test.testid = (int)row["id"];
                test.testKodu = (string)row["testkodu"];
                test.testAdi = tb[2];
                test.testTipi = tb[0];
                test.testBaslik = tb[3];
                test.testTipiBilgisi = exTip[1];
                test.etiket = testEtiket[1];

                // The loop starts at 1 and stops before the last segment, so only text with a
                // marker on both sides is parsed. Example: "h((a))A1((a))A2((a))rest" splits into
                // h, A1, A2 and rest, giving two areas.
                for (int i = 1; i < testAlan.Length - 1; i++)
                {
                    // Area fields by position: SIRA|X1|X2|Y1|Y2|alan mode|KARAKTER|cevap mode.
                    // Convert.ToInt32 throws FormatException on a non-numeric field.
                    string[] ayir = testAlan[i].Split('|');
                    Alan a = new Alan();
                    a.X1 = Convert.ToInt32(ayir[1]);
                    a.X2 = Convert.ToInt32(ayir[2]);
                    a.Y1 = Convert.ToInt32(ayir[3]);
                    a.Y2 = Convert.ToInt32(ayir[4]);
                    a.KARAKTER = ayir[6];
                    int aModu = Convert.ToInt32(ayir[5]);
                    int cModu = Convert.ToInt32(ayir[7]);
                    a.SIRA = Convert.ToInt32(ayir[0]);
                    // Mode 1 maps to DÜZ/TEKCEVAP, and any other number to YATAY/COKCEVAP.
                    if (aModu == 1)
                    {
                        a.ALAN_MODE = Alan.ALANMODE.DÜZ;
                    }
                    else
                    {
                        a.ALAN_MODE = Alan.ALANMODE.YATAY;
                    }
                    if (cModu == 1)
                    {
                        a.CEVAP_MODE = Alan.CEVAPMODE.TEKCEVAP;
                    }
                    else
                    {
                        a.CEVAP_MODE = Alan.CEVAPMODE.COKCEVAP;
                    }
                    alanlar.Add(a);
                }
                for (int i = 1; i < testBolum.Length - 1; i++)
                {
                    // Section fields by position:
                    // bolumSira|bolumAdi|bolumCevapAnahtari_A|bolumCevapAnahtari_B|bolumCevapFormulu|bolumTipi.
                    // Only the A key is trimmed, and bolumkitapcikTuru is set to empty because no
                    // field supplies it.
                    string[] ayir = testBolum[i].Split('|');
                    Bolum b = new Bolum();
                    b.bolumAdi = ayir[1];
                    b.bolumCevapAnahtari_A = ayir[2].Trim();
                    b.bolumCevapAnahtari_B = ayir[3];
                    b.bolumkitapcikTuru = string.Empty;
                    b.bolumCevapFormulu = ayir[4];
                    b.bolumTipi = Convert.ToInt32(ayir[5]);
                    b.bolumSira = Convert.ToInt32(ayir[0]);

                    Sorular sList = new Sorular();
                    // Every ((s)) segment is scanned again for each section. A question, with
                    // fields bolumSira|soruNo|kazanim|video|joker, joins the section whose sira
                    // matches field 0 as text: "2" matches bolumSira 2, but "02" does not.
                    for (int j = 1; j < testSoru.Length - 1; j++)
                    {
                        string[] sor = testSoru[j].Split('|');
                        if (sor[0] == b.bolumSira.ToString())
                        {
                            sList.Sorularim.Add(new Soru
                            {
                                soruBolumId = Convert.ToInt32(sor[0]),
                                soruNo = Convert.ToInt32(sor[1]),
                                soruKazanim = sor[2],
                                soruVideo = sor[3],
                                soruJoker = sor[4]
                            });
                        }
                    }
                    b.bolumSorulari = sList;
                    bolumler.Add(b);
                }
                test.testBolumler.Bolumlerim = bolumler;
                test.testFMT.ALANLAR = alanlar;
            }

        }
        return test;
    }
    /// <summary>
    /// Loads a test from the row tables through sqlDB: the Testler header, its Bolum rows in id
    /// order with questions from SorulariGetir, and its Alan rows in sira order. Returns null when
    /// no Testler row matches; with several matches, the last header is kept.
    /// </summary>
    public Test TestGetir(string testno)
    {
        Test test = null;
        List<Bolum> bolumler = new List<Bolum>();
        List<Alan> alanlar = new List<Alan>();

        string t = "Select * from Testler where testkodu='" + Kacir(testno) + "' order by id asc";
        DataTable table = sqlDB.ExecuteQuery(t);
        if (table.Rows.Count > 0)
        {
            // The Bolum and Alan queries run only after a header row has been found.
            string bq = "Select * from Bolum where testkodu='" + Kacir(testno) + "'  order by id asc";
            DataTable bolum = sqlDB.ExecuteQuery(bq);
            string aq = "Select * from Alan where testkodu='" + Kacir(testno) + "' order by sira asc";
            DataTable alan = sqlDB.ExecuteQuery(aq);
            foreach (DataRow row in table.Rows)
            {
                test = new Test();
                test.testid = (int)row["id"];
                test.testKodu = (string)row["testkodu"];
                test.testAdi = (string)row["adi"];
                test.testTipi = (string)row["testtipi"];
                test.testBaslik = (string)row["kitapadi"];
                test.testTipiBilgisi = (string)row["testtipbilgisi"];
                test.etiket = (string)row["etiket"];
            }
            if (bolum.Rows.Count > 0)
            {
                foreach (DataRow row in bolum.Rows)
                {
                    Bolum b = new Bolum();
                    b.bolumId = (int)row["id"];
                    b.bolumAdi = (string)row["adi"];
                    b.bolumCevapAnahtari_A = (string)row["cevapanahtari_A"];
                    b.bolumCevapAnahtari_B = (string)row["cevapanahtari_B"];
                    // Unlike the text parsers, this reader takes kitapcikturu from the table.
                    b.bolumkitapcikTuru = (string)row["kitapcikturu"];
                    b.bolumCevapFormulu = (string)row["cevapformulu"];
                    b.bolumTipi = (int)row["bolumtipi"];
                    b.bolumSira = (int)row["sira"];
                    Sorular sList = new Sorular();

                    // Questions are matched by the section's sira, not its id, which is the key
                    // SoruEkle and SoruEkle2 store in bolumid.
                    sList.Sorularim = SorulariGetir(b.bolumSira, testno);
                    b.bolumSorulari = sList;
                    bolumler.Add(b);
                }
            }
            if (alan.Rows.Count > 0)
            {
                foreach (DataRow row in alan.Rows)
                {
                    Alan a = new Alan();
                    a.ID = (int)row["id"];
                    a.X1 = (int)row["X1"];
                    a.X2 = (int)row["X2"];
                    a.Y1 = (int)row["Y1"];
                    a.Y2 = (int)row["Y2"];
                    a.KARAKTER = (string)row["karakterler"];
                    int amode = (int)row["alanmode"];
                    int cmode = (int)row["cevapmode"];
                    a.SIRA = (int)row["sira"];
                    if (amode == 1)
                    {
                        a.ALAN_MODE = Alan.ALANMODE.DÜZ;
                    }
                    else
                    {
                        a.ALAN_MODE = Alan.ALANMODE.YATAY;
                    }
                    if (cmode == 1)
                    {
                        a.CEVAP_MODE = Alan.CEVAPMODE.TEKCEVAP;
                    }
                    else
                    {
                        a.CEVAP_MODE = Alan.CEVAPMODE.COKCEVAP;
                    }
                    alanlar.Add(a);
                }
            }
            test.testBolumler.Bolumlerim = bolumler;
            test.testFMT.ALANLAR = alanlar;
        }
        return test;
    }
    #endregion

    /// <summary>
    /// Returns the Soru rows for testno whose bolumid equals bolumID, ordered by soruno, as a new
    /// list that is empty when none match. Uses the sqlDB field.
    /// </summary>
    public List<Soru> SorulariGetir(int bolumID, string testno)
    {
        List<Soru> sorular = new List<Soru>();

        string sq = "Select * from Soru where testno='" + Kacir(testno) + "' and bolumid=" + bolumID + " order by soruno asc";
        DataTable soru = sqlDB.ExecuteQuery(sq);
        if (soru.Rows.Count > 0)
        {
            foreach (DataRow srow in soru.Rows)
            {
                Soru s = new Soru();
                s.soruId = (int)srow["id"];
                s.soruBolumId = (int)srow["bolumid"];
                s.soruKazanim = (string)srow["kazanim"];
                s.soruVideo = (string)srow["video"];
                s.soruJoker = (string)srow["joker"];
                s.testNo = (string)srow["testno"];
                s.soruNo = (int)srow["soruno"];
                sorular.Add(s);
            }
        }
        return sorular;
    }

    // Doubles single quotes so a value can be placed inside an SQL string literal
    static string Kacir(object deger)
    {
        // Convert.ToString lets numbers and other objects through as well. Example: a'b becomes
        // a''b, which SQLite reads back as a'b.
        string metin = Convert.ToString(deger);
        if (metin == null)
        {
            return string.Empty;
        }
        return metin.Replace("'", "''");
    }
}

/// <summary>
/// A result row keyed by column name. Reading an unknown column returns null instead of throwing,
/// and assigning either adds the column or overwrites it.
/// </summary>
public class DataRow : System.Collections.Generic.Dictionary<string, object>
{
    public object this[string column]
    {
        get { return ContainsKey(column) ? base[column] : null; }
        set
        {
            if (ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                Add(column, value);
            }
        }
    }
    
}

/// <summary>
/// In-memory query result, with Columns holding the column names in order and Rows holding the
/// rows.
/// </summary>
public class DataTable
{
    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }


    public List<string> Columns { get; set; }

    // Holds all the rows
    public List<DataRow> Rows { get; set; }

    /// <summary>
    /// Positional row access; an out-of-range index throws from the underlying List.
    /// </summary>
    public DataRow this[int row]
    {
        get
        {
            return Rows[row];
        }
    }

    // Helper function to add one row of data to the data table
    public void AddRow(object[] values)
    {
        // Values are paired with Columns by position, so the counts must agree; otherwise
        // IndexOutOfRangeException is thrown and no row is added.
        if (values.Length != Columns.Count)
        {
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }

        // Create a new row
        DataRow row = new DataRow();

        // Add the values
        for (int i = 0; i < values.Length; i++)
        {
            row[Columns[i]] = values[i];
        }
        Rows.Add(row);
    }
}
