-- Tables of the bundled optikus2 database, as DatabaseManager reads and writes them.
CREATE TABLE Testler (id INTEGER PRIMARY KEY AUTOINCREMENT, adi TEXT, testtipi TEXT, kitapadi TEXT, testkodu TEXT, testtipbilgisi TEXT, etiket TEXT, testadi TEXT, uniteadi TEXT);
CREATE TABLE ayarlar (id INTEGER PRIMARY KEY AUTOINCREMENT, secim TEXT, tarih TEXT);
CREATE TABLE ogrenciler (id INTEGER PRIMARY KEY AUTOINCREMENT, adi TEXT, no TEXT);
CREATE TABLE Bolum (id INTEGER PRIMARY KEY AUTOINCREMENT, testkodu TEXT, adi TEXT, cevapanahtari_A TEXT, cevapanahtari_B TEXT, kitapcikturu TEXT, cevapformulu TEXT, bolumtipi INTEGER, sira INTEGER);
CREATE TABLE Alan (id INTEGER PRIMARY KEY AUTOINCREMENT, X1 INTEGER, X2 INTEGER, Y1 INTEGER, Y2 INTEGER, karakterler TEXT, alanmode INTEGER, cevapmode INTEGER, testkodu TEXT, sira INTEGER);
CREATE TABLE Soru (id INTEGER PRIMARY KEY AUTOINCREMENT, bolumid INTEGER, soruno INTEGER, kazanim TEXT, video TEXT, joker TEXT, testno TEXT);
CREATE TABLE Testtype (id INTEGER PRIMARY KEY AUTOINCREMENT, x1 INTEGER, x2 INTEGER, y1 INTEGER, y2 INTEGER, karakter TEXT, alanmodu INTEGER, cevapmodu INTEGER, formtipi INTEGER, data TEXT);
