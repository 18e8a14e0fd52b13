CREATE TABLE properties (Id INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT, pimage TEXT, uid INTEGER NOT NULL, Bathrooms TEXT, timeadded DATETIME NOT NULL, status TEXT, purpose TEXT, city TEXT, type TEXT, price INTEGER NOT NULL, Bedrooms TEXT, Area TEXT, Unit TEXT, pAddress TEXT, Contact_Person TEXT, email TEXT, phone TEXT, cell TEXT, fax TEXT);
CREATE TABLE users (Id INTEGER PRIMARY KEY AUTOINCREMENT, uname TEXT, email TEXT, pass TEXT, cell TEXT, role TEXT);
CREATE TABLE pages (Id INTEGER PRIMARY KEY AUTOINCREMENT, pname TEXT, description TEXT);
INSERT INTO pages (pname, description) VALUES ('About', 'About us.'), ('Ceo', 'A message from our CEO.');
