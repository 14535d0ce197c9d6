-- The Quavazo database on MariaDB: tables, stored procedures and the seed rows the library needs
-- to start. Loading it again keeps the rows and gives the same tables and procedures.
CREATE DATABASE IF NOT EXISTS quavazo CHARACTER SET utf8mb4;
USE quavazo;

-- Users. Ids up to 300 are robots (User.IsRobot): registered users get ids from 301.
CREATE TABLE IF NOT EXISTS Lx_User (
    User_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    User_Name VARCHAR(50) NOT NULL DEFAULT '',
    User_EMail VARCHAR(100) NOT NULL DEFAULT '',
    User_Password VARCHAR(50) NOT NULL DEFAULT '',
    User_Image VARCHAR(255) NOT NULL DEFAULT '',
    User_Score INT NOT NULL DEFAULT 0,
    User_Role INT NOT NULL DEFAULT 0,
    User_Status BOOL NOT NULL DEFAULT TRUE,
    User_EMail_1 VARCHAR(100) NOT NULL DEFAULT '',
    User_Address VARCHAR(255) NOT NULL DEFAULT '',
    User_Msn VARCHAR(100) NOT NULL DEFAULT '',
    User_QQ VARCHAR(50) NOT NULL DEFAULT '',
    User_Mobile VARCHAR(50) NOT NULL DEFAULT '',
    User_Phone VARCHAR(50) NOT NULL DEFAULT '',
    User_Fax VARCHAR(50) NOT NULL DEFAULT '',
    User_Other VARCHAR(255) NOT NULL DEFAULT '',
    User_Signature VARCHAR(255) NOT NULL DEFAULT '',
    User_Login_DateTime DATETIME NOT NULL,
    User_Login_Times INT NOT NULL DEFAULT 0,
    User_Item_Number INT NOT NULL DEFAULT 0,
    User_Creation_DateTime DATETIME NOT NULL,
    User_Region_ID INT NOT NULL DEFAULT 1,
    User_IP VARCHAR(50) NOT NULL DEFAULT '',
    User_Map_X INT NOT NULL DEFAULT 0,
    User_Map_Y INT NOT NULL DEFAULT 0,
    User_Map_Scale INT NOT NULL DEFAULT 5,
    User_Map_Flag BOOL NOT NULL DEFAULT FALSE,
    User_Status_Flags INT NOT NULL DEFAULT 0
) AUTO_INCREMENT = 301;

CREATE TABLE IF NOT EXISTS Au_User_Contract (
    Au_User_Contract_ID INT NOT NULL PRIMARY KEY,
    Au_User_Contract_Name_C VARCHAR(50) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS Lx_Friend (
    User_ID INT NOT NULL,
    Friend_ID INT NOT NULL,
    PRIMARY KEY (User_ID, Friend_ID)
);

CREATE TABLE IF NOT EXISTS Lx_Category (
    Category_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Category_FID INT NOT NULL,
    Category_Name VARCHAR(100) NOT NULL DEFAULT '',
    Category_Status BOOL NOT NULL DEFAULT TRUE,
    Category_User_ID INT NOT NULL,
    Category_Creation_DateTime DATETIME NOT NULL,
    Category_Empty_DateTime DATETIME NOT NULL,
    Category_Type INT NOT NULL DEFAULT 0,
    Category_Flag INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Lx_Region (
    Region_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Region_FID INT NOT NULL,
    Region_Name VARCHAR(100) NOT NULL DEFAULT '',
    Region_Zipcode VARCHAR(20) NOT NULL DEFAULT '',
    Region_Status BOOL NOT NULL DEFAULT TRUE,
    Region_User_ID INT NOT NULL,
    Region_Creation_DateTime DATETIME NOT NULL,
    Region_Empty_DateTime DATETIME NOT NULL,
    Region_Type INT NOT NULL DEFAULT 0,
    Region_Flag INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Lx_Item (
    Item_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Item_Name VARCHAR(200) NOT NULL DEFAULT '',
    Item_Des TEXT NOT NULL DEFAULT '',
    Item_Image VARCHAR(255) NOT NULL DEFAULT '',
    Item_Number INT NOT NULL DEFAULT 0,
    Item_Price DECIMAL(18,2) NOT NULL DEFAULT 0,
    Item_Style INT NOT NULL DEFAULT 0,
    Item_Type BOOL NOT NULL DEFAULT FALSE,
    Item_User_ID INT NOT NULL,
    Item_Category_ID INT NOT NULL,
    Item_Region_ID INT NOT NULL,
    Item_IP VARCHAR(50) NOT NULL DEFAULT '',
    Item_User_Flag INT NOT NULL DEFAULT 0,
    Item_Map_X INT NOT NULL DEFAULT 0,
    Item_Map_Y INT NOT NULL DEFAULT 0,
    Item_Map_Scale INT NOT NULL DEFAULT 0,
    Item_Map_Flag BOOL NOT NULL DEFAULT FALSE,
    Item_Hit_Number INT NOT NULL DEFAULT 0,
    Item_Creation_DateTime DATETIME NOT NULL,
    Item_Dispose_DateTime DATETIME NOT NULL,
    Item_Status BOOL NOT NULL DEFAULT TRUE
);

CREATE TABLE IF NOT EXISTS Lx_Favo (
    Favo_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    User_ID INT NOT NULL,
    Region_ID INT NOT NULL,
    Category_ID INT NOT NULL
);

-- Message type 0 is the receiver's inbox, 1 the sender's sent box; each side hides it apart.
CREATE TABLE IF NOT EXISTS Lx_Message (
    Message_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Message_Title VARCHAR(50) NOT NULL DEFAULT '',
    Message_Text TEXT NOT NULL DEFAULT '',
    Message_Creation_DateTime DATETIME NOT NULL,
    Message_Sender_ID INT NOT NULL,
    Message_Receiver_ID INT NOT NULL,
    Message_OpenOf BOOL NOT NULL DEFAULT FALSE,
    Message_Sender_Visuable BOOL NOT NULL DEFAULT TRUE,
    Message_Receiver_Visuable BOOL NOT NULL DEFAULT TRUE
);

CREATE TABLE IF NOT EXISTS Lx_Slate (
    Slate_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Slate_Text TEXT NOT NULL DEFAULT '',
    Slate_Opinion INT NOT NULL DEFAULT 0,
    Slate_User_ID INT NOT NULL,
    Slate_Item_ID INT NOT NULL,
    Slate_Creation_DateTime DATETIME NOT NULL
);

-- Contacts collected by the spider, each taken once, oldest first.
CREATE TABLE IF NOT EXISTS Lx_SP_Mail (
    SP_Mail_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SP_Mail_Address VARCHAR(255) NOT NULL DEFAULT '',
    SP_Mail_Taken BOOL NOT NULL DEFAULT FALSE
);

CREATE TABLE IF NOT EXISTS Lx_SP_Mobile (
    SP_Mobile_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SP_Mobile_Number VARCHAR(50) NOT NULL DEFAULT '',
    SP_Mobile_Taken BOOL NOT NULL DEFAULT FALSE
);

CREATE TABLE IF NOT EXISTS Lx_Blockword (
    Blockword_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Blockword_Text VARCHAR(100) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS Lx_Portal (
    Portal_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Portal_Name VARCHAR(100) NOT NULL DEFAULT '',
    Portal_Logo_Url VARCHAR(255) NOT NULL DEFAULT '',
    Portal_Banner_Url VARCHAR(255) NOT NULL DEFAULT '',
    Portal_Banner_Click VARCHAR(255) NOT NULL DEFAULT '',
    Portal_LeftRegionID INT NOT NULL DEFAULT 0,
    Portal_RightRegionID INT NOT NULL DEFAULT 0,
    Portal_LeftCategoryID INT NOT NULL DEFAULT 0,
    Portal_RightCategoryID INT NOT NULL DEFAULT 0,
    Portal_InfoBoxRID INT NOT NULL DEFAULT 0,
    Portal_InfoBoxCID INT NOT NULL DEFAULT 0
);

-- Seed rows: user 1 owns the root category and the root region (type 1: not replaced or
-- inactivated).
INSERT IGNORE INTO Lx_User (User_ID, User_Name, User_EMail, User_Status, User_Login_DateTime, User_Creation_DateTime)
    VALUES (1, 'system', 'system@localhost', FALSE, NOW(), NOW());
INSERT IGNORE INTO Lx_Category (Category_ID, Category_FID, Category_Name, Category_User_ID, Category_Creation_DateTime, Category_Empty_DateTime, Category_Type)
    VALUES (1, 0, 'root', 1, '2000-01-01', '2000-01-01', 1);
INSERT IGNORE INTO Lx_Region (Region_ID, Region_FID, Region_Name, Region_User_ID, Region_Creation_DateTime, Region_Empty_DateTime, Region_Type)
    VALUES (1, 0, 'root', 1, '2000-01-01', '2000-01-01', 1);

DELIMITER //

-- Users and friends

DROP PROCEDURE IF EXISTS P_Get_Users //
CREATE PROCEDURE P_Get_Users(OUT P_Result BOOL)
BEGIN
    SELECT * FROM Lx_User ORDER BY User_ID;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_User_Contracts //
CREATE PROCEDURE P_Get_User_Contracts(OUT P_Result BOOL)
BEGIN
    SELECT Au_User_Contract_ID, Au_User_Contract_Name_C FROM Au_User_Contract ORDER BY Au_User_Contract_ID;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_UserbyName //
CREATE PROCEDURE P_Get_UserbyName(P_User_Name VARCHAR(50), OUT P_Result BOOL)
BEGIN
    SELECT * FROM Lx_User WHERE LOCATE(P_User_Name, User_Name) > 0 ORDER BY User_ID;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Reg_User //
CREATE PROCEDURE P_Reg_User(P_User_Name VARCHAR(50), P_User_Email VARCHAR(100), P_User_Password VARCHAR(50),
    P_User_EMail_1 VARCHAR(100), P_User_QQ VARCHAR(50), P_User_Msn VARCHAR(100), P_User_Address VARCHAR(255),
    P_User_Image VARCHAR(255), P_User_Mobile VARCHAR(50), P_User_Phone VARCHAR(50), P_User_Fax VARCHAR(50),
    P_User_IP VARCHAR(50), P_User_Region_ID INT, P_User_Map_X INT, P_User_Map_Y INT, P_User_Map_Scale INT,
    P_User_Map_Flag BOOL, OUT P_User_ID INT, OUT P_Result BOOL)
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_User WHERE User_Name = P_User_Name OR User_EMail = P_User_Email) THEN
        SET P_Result = FALSE;
    ELSE
        INSERT INTO Lx_User (User_Name, User_EMail, User_Password, User_EMail_1, User_QQ, User_Msn, User_Address,
            User_Image, User_Mobile, User_Phone, User_Fax, User_IP, User_Region_ID, User_Map_X, User_Map_Y,
            User_Map_Scale, User_Map_Flag, User_Score, User_Status, User_Login_DateTime, User_Creation_DateTime)
        VALUES (IFNULL(P_User_Name, ''), IFNULL(P_User_Email, ''), IFNULL(P_User_Password, ''), IFNULL(P_User_EMail_1, ''),
            IFNULL(P_User_QQ, ''), IFNULL(P_User_Msn, ''), IFNULL(P_User_Address, ''), IFNULL(P_User_Image, ''),
            IFNULL(P_User_Mobile, ''), IFNULL(P_User_Phone, ''), IFNULL(P_User_Fax, ''), IFNULL(P_User_IP, ''),
            IFNULL(P_User_Region_ID, 1), IFNULL(P_User_Map_X, 0), IFNULL(P_User_Map_Y, 0), IFNULL(P_User_Map_Scale, 5),
            IFNULL(P_User_Map_Flag, FALSE), 0, TRUE, NOW(), NOW());
        SET P_User_ID = LAST_INSERT_ID();
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Authenticate_User //
CREATE PROCEDURE P_Authenticate_User(P_User_Email VARCHAR(100), P_User_Password VARCHAR(50), P_User_IP VARCHAR(50),
    OUT P_User_ID INT, OUT P_Result BOOL)
BEGIN
    SET P_User_ID = (SELECT MIN(User_ID) FROM Lx_User
        WHERE User_EMail = P_User_Email AND User_Password = P_User_Password AND User_Status);
    IF P_User_ID IS NULL THEN
        SET P_Result = FALSE;
    ELSE
        UPDATE Lx_User SET User_Login_DateTime = NOW(), User_Login_Times = User_Login_Times + 1,
            User_IP = IFNULL(P_User_IP, '') WHERE User_ID = P_User_ID;
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Adjust_User_Socre //
CREATE PROCEDURE P_Adjust_User_Socre(P_User_ID INT, P_Score INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_User WHERE User_ID = P_User_ID);
    UPDATE Lx_User SET User_Score = User_Score + P_Score WHERE User_ID = P_User_ID;
END //

DROP PROCEDURE IF EXISTS P_Update_User //
CREATE PROCEDURE P_Update_User(P_User_ID INT, P_User_Image VARCHAR(255), P_User_Password VARCHAR(50),
    P_User_EMail_1 VARCHAR(100), P_User_QQ VARCHAR(50), P_User_Msn VARCHAR(100), P_User_Address VARCHAR(255),
    P_User_Mobile VARCHAR(50), P_User_Phone VARCHAR(50), P_User_Fax VARCHAR(50), P_User_Other VARCHAR(255),
    P_User_Region_ID INT, P_User_Signature VARCHAR(255), P_User_Role INT, P_User_Score INT, P_User_Status BOOL,
    P_User_Status_Flags INT, OUT P_Result BOOL, OUT P_Message VARCHAR(255))
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_User WHERE User_ID = P_User_ID) THEN
        UPDATE Lx_User SET User_Image = IFNULL(P_User_Image, ''), User_Password = IFNULL(P_User_Password, ''),
            User_EMail_1 = IFNULL(P_User_EMail_1, ''), User_QQ = IFNULL(P_User_QQ, ''), User_Msn = IFNULL(P_User_Msn, ''),
            User_Address = IFNULL(P_User_Address, ''), User_Mobile = IFNULL(P_User_Mobile, ''),
            User_Phone = IFNULL(P_User_Phone, ''), User_Fax = IFNULL(P_User_Fax, ''), User_Other = IFNULL(P_User_Other, ''),
            User_Region_ID = P_User_Region_ID, User_Signature = IFNULL(P_User_Signature, ''), User_Role = P_User_Role,
            User_Score = P_User_Score, User_Status = P_User_Status, User_Status_Flags = P_User_Status_Flags
        WHERE User_ID = P_User_ID;
        SET P_Result = TRUE, P_Message = '';
    ELSE
        SET P_Result = FALSE, P_Message = 'unknown user';
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Update_User_Status //
CREATE PROCEDURE P_Update_User_Status(P_User_ID INT, P_User_Status BOOL, OUT P_Result BOOL, OUT P_Message VARCHAR(255))
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_User WHERE User_ID = P_User_ID) THEN
        UPDATE Lx_User SET User_Status = P_User_Status WHERE User_ID = P_User_ID;
        SET P_Result = TRUE, P_Message = '';
    ELSE
        SET P_Result = FALSE, P_Message = 'unknown user';
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Add_Friend //
CREATE PROCEDURE P_Add_Friend(P_User_ID INT, P_Friend_ID INT, OUT P_Result BOOL)
BEGIN
    IF (SELECT COUNT(*) FROM Lx_User WHERE User_ID IN (P_User_ID, P_Friend_ID)) < 2
        OR EXISTS (SELECT 1 FROM Lx_Friend WHERE User_ID = P_User_ID AND Friend_ID = P_Friend_ID) THEN
        SET P_Result = FALSE;
    ELSE
        INSERT INTO Lx_Friend (User_ID, Friend_ID) VALUES (P_User_ID, P_Friend_ID);
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Get_Friend_List //
CREATE PROCEDURE P_Get_Friend_List(P_User_ID INT, OUT P_Result BOOL)
BEGIN
    SELECT u.User_ID AS Friend_ID, u.User_Name AS Friend_Name, u.User_Image AS Friend_Image
    FROM Lx_Friend f JOIN Lx_User u ON u.User_ID = f.Friend_ID
    WHERE f.User_ID = P_User_ID ORDER BY u.User_ID;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_Region_Friend_List //
CREATE PROCEDURE P_Get_Region_Friend_List(P_Region_ID INT, OUT P_Result BOOL)
BEGIN
    SELECT User_ID AS Friend_ID, User_Name AS Friend_Name, User_Image AS Friend_Image
    FROM Lx_User WHERE User_Region_ID = P_Region_ID ORDER BY User_ID;
    SET P_Result = TRUE;
END //

-- Categories and regions

DROP PROCEDURE IF EXISTS P_Get_Categories //
CREATE PROCEDURE P_Get_Categories()
BEGIN
    SELECT * FROM Lx_Category ORDER BY Category_ID;
END //

DROP PROCEDURE IF EXISTS P_Add_Category //
CREATE PROCEDURE P_Add_Category(P_Category_Name VARCHAR(100), P_Category_FID INT, P_Category_User_ID INT,
    P_Category_Flag INT, OUT P_Category_ID INT, OUT P_Category_Creation_DateTime DATETIME, OUT P_Result BOOL)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Lx_Category WHERE Category_ID = P_Category_FID)
        OR EXISTS (SELECT 1 FROM Lx_Category WHERE Category_FID = P_Category_FID AND Category_Name = P_Category_Name) THEN
        SET P_Result = FALSE;
    ELSE
        SET P_Category_Creation_DateTime = NOW();
        INSERT INTO Lx_Category (Category_FID, Category_Name, Category_Status, Category_User_ID,
            Category_Creation_DateTime, Category_Empty_DateTime, Category_Type, Category_Flag)
        VALUES (P_Category_FID, IFNULL(P_Category_Name, ''), TRUE, P_Category_User_ID,
            P_Category_Creation_DateTime, P_Category_Creation_DateTime, 0, IFNULL(P_Category_Flag, 0));
        SET P_Category_ID = LAST_INSERT_ID();
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Active_Category //
CREATE PROCEDURE P_Active_Category(P_Category_ID INT, P_Category_User_ID INT,
    OUT P_Category_Creation_DateTime DATETIME, OUT P_Result BOOL)
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_Category WHERE Category_ID = P_Category_ID) THEN
        SET P_Category_Creation_DateTime = NOW();
        UPDATE Lx_Category SET Category_Status = TRUE, Category_User_ID = P_Category_User_ID,
            Category_Creation_DateTime = P_Category_Creation_DateTime, Category_Empty_DateTime = P_Category_Creation_DateTime
        WHERE Category_ID = P_Category_ID;
        SET P_Result = TRUE;
    ELSE
        SET P_Result = FALSE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_InActive_Category //
CREATE PROCEDURE P_InActive_Category(P_Category_ID INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Category WHERE Category_ID = P_Category_ID);
    UPDATE Lx_Category SET Category_Status = FALSE WHERE Category_ID = P_Category_ID;
END //

DROP PROCEDURE IF EXISTS P_Update_Category_Type //
CREATE PROCEDURE P_Update_Category_Type(P_Category_ID INT, P_Category_Type INT, P_Category_Empty_DateTime DATETIME,
    OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Category WHERE Category_ID = P_Category_ID);
    UPDATE Lx_Category SET Category_Type = P_Category_Type, Category_Empty_DateTime = P_Category_Empty_DateTime
    WHERE Category_ID = P_Category_ID;
END //

DROP PROCEDURE IF EXISTS P_Get_User_Categories //
CREATE PROCEDURE P_Get_User_Categories(P_User_ID INT, P_Category_Num INT)
BEGIN
    SELECT Category_ID FROM Lx_Category WHERE Category_User_ID = P_User_ID AND Category_Status
    ORDER BY Category_Creation_DateTime DESC, Category_ID DESC LIMIT P_Category_Num;
END //

DROP PROCEDURE IF EXISTS P_Get_Regions //
CREATE PROCEDURE P_Get_Regions()
BEGIN
    SELECT * FROM Lx_Region ORDER BY Region_ID;
END //

DROP PROCEDURE IF EXISTS P_Add_Region //
CREATE PROCEDURE P_Add_Region(P_Region_Name VARCHAR(100), P_Region_FID INT, P_Region_User_ID INT,
    P_Region_Zipcode VARCHAR(20), P_Region_Flag INT, OUT P_Region_ID INT, OUT P_Region_Creation_DateTime DATETIME,
    OUT P_Result BOOL)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Lx_Region WHERE Region_ID = P_Region_FID)
        OR EXISTS (SELECT 1 FROM Lx_Region WHERE Region_FID = P_Region_FID AND Region_Name = P_Region_Name) THEN
        SET P_Result = FALSE;
    ELSE
        SET P_Region_Creation_DateTime = NOW();
        INSERT INTO Lx_Region (Region_FID, Region_Name, Region_Zipcode, Region_Status, Region_User_ID,
            Region_Creation_DateTime, Region_Empty_DateTime, Region_Type, Region_Flag)
        VALUES (P_Region_FID, IFNULL(P_Region_Name, ''), IFNULL(P_Region_Zipcode, ''), TRUE, P_Region_User_ID,
            P_Region_Creation_DateTime, P_Region_Creation_DateTime, 0, IFNULL(P_Region_Flag, 0));
        SET P_Region_ID = LAST_INSERT_ID();
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Active_Region //
CREATE PROCEDURE P_Active_Region(P_Region_ID INT, P_Region_User_ID INT, P_Region_Zipcode VARCHAR(20),
    OUT P_Region_Creation_DateTime DATETIME, OUT P_Result BOOL)
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_Region WHERE Region_ID = P_Region_ID) THEN
        SET P_Region_Creation_DateTime = NOW();
        UPDATE Lx_Region SET Region_Status = TRUE, Region_User_ID = P_Region_User_ID,
            Region_Zipcode = IFNULL(P_Region_Zipcode, ''), Region_Creation_DateTime = P_Region_Creation_DateTime,
            Region_Empty_DateTime = P_Region_Creation_DateTime
        WHERE Region_ID = P_Region_ID;
        SET P_Result = TRUE;
    ELSE
        SET P_Result = FALSE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_InActive_Region //
CREATE PROCEDURE P_InActive_Region(P_Region_ID INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Region WHERE Region_ID = P_Region_ID);
    UPDATE Lx_Region SET Region_Status = FALSE WHERE Region_ID = P_Region_ID;
END //

DROP PROCEDURE IF EXISTS P_Update_Region_Type //
CREATE PROCEDURE P_Update_Region_Type(P_Region_ID INT, P_Region_Type INT, P_Region_Empty_DateTime DATETIME,
    OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Region WHERE Region_ID = P_Region_ID);
    UPDATE Lx_Region SET Region_Type = P_Region_Type, Region_Empty_DateTime = P_Region_Empty_DateTime
    WHERE Region_ID = P_Region_ID;
END //

DROP PROCEDURE IF EXISTS P_Get_User_Regions //
CREATE PROCEDURE P_Get_User_Regions(P_User_ID INT, P_Region_Num INT)
BEGIN
    SELECT Region_ID FROM Lx_Region WHERE Region_User_ID = P_User_ID AND Region_Status
    ORDER BY Region_Creation_DateTime DESC, Region_ID DESC LIMIT P_Region_Num;
END //

-- Items

DROP PROCEDURE IF EXISTS P_Get_Items //
CREATE PROCEDURE P_Get_Items(OUT P_Result BOOL)
BEGIN
    SELECT * FROM Lx_Item WHERE Item_Status ORDER BY Item_ID;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_Item_Detail //
CREATE PROCEDURE P_Get_Item_Detail(P_Item_ID INT, OUT P_Item_Name VARCHAR(200), OUT P_Item_Des TEXT,
    OUT P_Item_Image VARCHAR(255), OUT P_Item_Hit_Number INT, OUT P_Item_Price DECIMAL(18,2), OUT P_Item_Number INT,
    OUT P_Item_User_ID INT, OUT P_Item_User_Flag INT, OUT P_Item_Region_ID INT, OUT P_Item_Category_ID INT,
    OUT P_Item_Creation_DateTime DATETIME, OUT P_Item_Dispose_DateTime DATETIME, OUT P_Item_Status BOOL,
    OUT P_Result BOOL, OUT P_Message VARCHAR(255))
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_Item WHERE Item_ID = P_Item_ID) THEN
        SELECT Item_Name, Item_Des, Item_Image, Item_Hit_Number, Item_Price, Item_Number, Item_User_ID,
            Item_User_Flag, Item_Region_ID, Item_Category_ID, Item_Creation_DateTime, Item_Dispose_DateTime, Item_Status
        INTO P_Item_Name, P_Item_Des, P_Item_Image, P_Item_Hit_Number, P_Item_Price, P_Item_Number, P_Item_User_ID,
            P_Item_User_Flag, P_Item_Region_ID, P_Item_Category_ID, P_Item_Creation_DateTime, P_Item_Dispose_DateTime,
            P_Item_Status
        FROM Lx_Item WHERE Item_ID = P_Item_ID;
        SET P_Result = TRUE, P_Message = '';
    ELSE
        SET P_Result = FALSE, P_Message = 'unknown item';
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Post_Item //
CREATE PROCEDURE P_Post_Item(P_Item_Name VARCHAR(200), P_Item_Des TEXT, P_Item_Image VARCHAR(255), P_Item_Number INT,
    P_Item_Price DECIMAL(18,2), P_Item_Style INT, P_Item_Type BOOL, P_Item_User_ID INT, P_Category_ID INT,
    P_Region_ID INT, P_Item_IP VARCHAR(50), P_Item_User_Flag INT, P_Item_Map_X INT, P_Item_Map_Y INT,
    P_Item_Map_Scale INT, P_Item_Map_Flag BOOL, INOUT P_Item_Creation_DateTime DATETIME,
    INOUT P_Item_Dispose_DateTime DATETIME, OUT P_Item_ID INT, OUT P_Result BOOL)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Lx_User WHERE User_ID = P_Item_User_ID)
        OR NOT EXISTS (SELECT 1 FROM Lx_Category WHERE Category_ID = P_Category_ID)
        OR NOT EXISTS (SELECT 1 FROM Lx_Region WHERE Region_ID = P_Region_ID) THEN
        SET P_Result = FALSE;
    ELSE
        SET P_Item_Creation_DateTime = NOW();
        INSERT INTO Lx_Item (Item_Name, Item_Des, Item_Image, Item_Number, Item_Price, Item_Style, Item_Type,
            Item_User_ID, Item_Category_ID, Item_Region_ID, Item_IP, Item_User_Flag, Item_Map_X, Item_Map_Y,
            Item_Map_Scale, Item_Map_Flag, Item_Hit_Number, Item_Creation_DateTime, Item_Dispose_DateTime, Item_Status)
        VALUES (IFNULL(P_Item_Name, ''), IFNULL(P_Item_Des, ''), IFNULL(P_Item_Image, ''), P_Item_Number, P_Item_Price,
            P_Item_Style, P_Item_Type, P_Item_User_ID, P_Category_ID, P_Region_ID, IFNULL(P_Item_IP, ''),
            P_Item_User_Flag, P_Item_Map_X, P_Item_Map_Y, P_Item_Map_Scale, P_Item_Map_Flag, 0,
            P_Item_Creation_DateTime, P_Item_Dispose_DateTime, TRUE);
        SET P_Item_ID = LAST_INSERT_ID();
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_InActive_Item //
CREATE PROCEDURE P_InActive_Item(P_Item_ID INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Item WHERE Item_ID = P_Item_ID);
    UPDATE Lx_Item SET Item_Status = FALSE WHERE Item_ID = P_Item_ID;
END //

DROP PROCEDURE IF EXISTS P_Update_Item_Hit //
CREATE PROCEDURE P_Update_Item_Hit(P_Item_ID INT, P_Item_Hit_Number INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Item WHERE Item_ID = P_Item_ID);
    UPDATE Lx_Item SET Item_Hit_Number = P_Item_Hit_Number WHERE Item_ID = P_Item_ID;
END //

-- A NULL P_Item_Num means all of the user's active items.
DROP PROCEDURE IF EXISTS P_Get_User_Items //
CREATE PROCEDURE P_Get_User_Items(P_User_ID INT, P_Item_Num INT, OUT P_Result BOOL, OUT P_Message VARCHAR(255))
BEGIN
    DECLARE n INT DEFAULT IFNULL(P_Item_Num, 2147483647);
    SELECT * FROM Lx_Item WHERE Item_User_ID = P_User_ID AND Item_Status
    ORDER BY Item_Creation_DateTime DESC, Item_ID DESC LIMIT n;
    SET P_Result = TRUE, P_Message = '';
END //

-- Favourites

DROP PROCEDURE IF EXISTS P_Get_Favo_List //
CREATE PROCEDURE P_Get_Favo_List(P_User_ID INT, OUT P_Result BOOL)
BEGIN
    SELECT Favo_ID, User_ID, Region_ID, Category_ID FROM Lx_Favo WHERE User_ID = P_User_ID ORDER BY Favo_ID;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Add_Favo //
CREATE PROCEDURE P_Add_Favo(P_User_ID INT, P_Region_ID INT, P_Category_ID INT, OUT P_Result BOOL)
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_Favo WHERE User_ID = P_User_ID AND Region_ID = P_Region_ID AND Category_ID = P_Category_ID) THEN
        SET P_Result = FALSE;
    ELSE
        INSERT INTO Lx_Favo (User_ID, Region_ID, Category_ID) VALUES (P_User_ID, P_Region_ID, P_Category_ID);
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Check_Favo //
CREATE PROCEDURE P_Check_Favo(P_User_ID INT, P_Region_ID INT, P_Category_ID INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Favo
        WHERE User_ID = P_User_ID AND Region_ID = P_Region_ID AND Category_ID = P_Category_ID);
END //

DROP PROCEDURE IF EXISTS P_Delete_Favo //
CREATE PROCEDURE P_Delete_Favo(P_Favo_ID INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Favo WHERE Favo_ID = P_Favo_ID);
    DELETE FROM Lx_Favo WHERE Favo_ID = P_Favo_ID;
END //

-- Messages

DROP PROCEDURE IF EXISTS P_Post_Message //
CREATE PROCEDURE P_Post_Message(P_Message_Sender_ID INT, P_Message_Receiver_Name VARCHAR(50), P_Message_Text TEXT,
    OUT P_Result BOOL)
BEGIN
    DECLARE receiver INT DEFAULT (SELECT MIN(User_ID) FROM Lx_User WHERE User_Name = P_Message_Receiver_Name);
    IF receiver IS NULL THEN
        SET P_Result = FALSE;
    ELSE
        INSERT INTO Lx_Message (Message_Title, Message_Text, Message_Creation_DateTime, Message_Sender_ID,
            Message_Receiver_ID, Message_OpenOf, Message_Sender_Visuable, Message_Receiver_Visuable)
        VALUES (LEFT(IFNULL(P_Message_Text, ''), 50), IFNULL(P_Message_Text, ''), NOW(), P_Message_Sender_ID,
            receiver, FALSE, TRUE, TRUE);
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Get_Message_List //
CREATE PROCEDURE P_Get_Message_List(P_User_ID INT, P_Message_Type INT, OUT P_Result BOOL)
BEGIN
    SELECT * FROM Lx_Message
    WHERE (P_Message_Type = 0 AND Message_Receiver_ID = P_User_ID AND Message_Receiver_Visuable)
       OR (P_Message_Type = 1 AND Message_Sender_ID = P_User_ID AND Message_Sender_Visuable)
    ORDER BY Message_Creation_DateTime DESC, Message_ID DESC;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_Message_Detail //
CREATE PROCEDURE P_Get_Message_Detail(P_Message_ID INT, P_Message_Type INT, OUT P_Message_Title VARCHAR(50),
    OUT P_Message_Text TEXT, OUT P_Message_Creation_DateTime DATETIME, OUT P_Message_OpenOf BOOL,
    OUT P_Message_Sender_ID INT, OUT P_Message_Receiver_Visuable BOOL, OUT P_Message_Sender_Visuable BOOL,
    OUT P_Result BOOL)
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_Message WHERE Message_ID = P_Message_ID) THEN
        IF P_Message_Type = 0 THEN
            UPDATE Lx_Message SET Message_OpenOf = TRUE WHERE Message_ID = P_Message_ID;
        END IF;
        SELECT Message_Title, Message_Text, Message_Creation_DateTime, Message_OpenOf, Message_Sender_ID,
            Message_Receiver_Visuable, Message_Sender_Visuable
        INTO P_Message_Title, P_Message_Text, P_Message_Creation_DateTime, P_Message_OpenOf, P_Message_Sender_ID,
            P_Message_Receiver_Visuable, P_Message_Sender_Visuable
        FROM Lx_Message WHERE Message_ID = P_Message_ID;
        SET P_Result = TRUE;
    ELSE
        SET P_Result = FALSE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Delete_Message //
CREATE PROCEDURE P_Delete_Message(P_Message_ID INT, P_Message_Type INT, OUT P_Result BOOL)
BEGIN
    SET P_Result = EXISTS (SELECT 1 FROM Lx_Message WHERE Message_ID = P_Message_ID);
    UPDATE Lx_Message SET Message_Receiver_Visuable = Message_Receiver_Visuable AND P_Message_Type <> 0,
        Message_Sender_Visuable = Message_Sender_Visuable AND P_Message_Type <> 1
    WHERE Message_ID = P_Message_ID;
END //

-- Slates, the comments on an item

DROP PROCEDURE IF EXISTS P_Post_Slate //
CREATE PROCEDURE P_Post_Slate(P_Slate_Text TEXT, P_User_ID INT, P_Item_ID INT, P_Slate_Opinion INT,
    OUT P_Slate_ID INT, OUT P_Result BOOL)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Lx_User WHERE User_ID = P_User_ID)
        OR NOT EXISTS (SELECT 1 FROM Lx_Item WHERE Item_ID = P_Item_ID) THEN
        SET P_Result = FALSE;
    ELSE
        INSERT INTO Lx_Slate (Slate_Text, Slate_Opinion, Slate_User_ID, Slate_Item_ID, Slate_Creation_DateTime)
        VALUES (IFNULL(P_Slate_Text, ''), P_Slate_Opinion, P_User_ID, P_Item_ID, NOW());
        SET P_Slate_ID = LAST_INSERT_ID();
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_Get_Slate_List //
CREATE PROCEDURE P_Get_Slate_List(P_Item_ID INT, OUT P_Result BOOL)
BEGIN
    SELECT * FROM Lx_Slate WHERE Slate_Item_ID = P_Item_ID ORDER BY Slate_Creation_DateTime DESC, Slate_ID DESC;
    SET P_Result = TRUE;
END //

-- P_Type 0: the slates the user wrote; 1: the slates on the user's items.
DROP PROCEDURE IF EXISTS P_Get_User_Slate_List //
CREATE PROCEDURE P_Get_User_Slate_List(P_User_ID INT, P_Type INT, OUT P_Result BOOL)
BEGIN
    SELECT s.*, i.Item_Creation_DateTime FROM Lx_Slate s JOIN Lx_Item i ON i.Item_ID = s.Slate_Item_ID
    WHERE (P_Type = 0 AND s.Slate_User_ID = P_User_ID) OR (P_Type = 1 AND i.Item_User_ID = P_User_ID)
    ORDER BY s.Slate_Creation_DateTime DESC, s.Slate_ID DESC;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_Slates //
CREATE PROCEDURE P_Get_Slates(P_User_ID INT, OUT P_Result BOOL)
BEGIN
    SELECT s.*, i.Item_Creation_DateTime FROM Lx_Slate s JOIN Lx_Item i ON i.Item_ID = s.Slate_Item_ID
    WHERE s.Slate_User_ID = P_User_ID OR i.Item_User_ID = P_User_ID
    ORDER BY s.Slate_Creation_DateTime DESC, s.Slate_ID DESC;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_Slate_Detail //
CREATE PROCEDURE P_Get_Slate_Detail(P_Slate_ID INT, OUT P_Slate_Text TEXT, OUT P_Result BOOL)
BEGIN
    SET P_Slate_Text = (SELECT Slate_Text FROM Lx_Slate WHERE Slate_ID = P_Slate_ID);
    SET P_Result = P_Slate_Text IS NOT NULL;
END //

-- Spider contacts

DROP PROCEDURE IF EXISTS P_SP_Add_Mail //
CREATE PROCEDURE P_SP_Add_Mail(Mail_Text VARCHAR(255), OUT P_Result BOOL)
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_SP_Mail WHERE SP_Mail_Address = Mail_Text) THEN
        SET P_Result = FALSE;
    ELSE
        INSERT INTO Lx_SP_Mail (SP_Mail_Address) VALUES (IFNULL(Mail_Text, ''));
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_SP_Get_Mail //
CREATE PROCEDURE P_SP_Get_Mail(OUT Mail_Address VARCHAR(255), OUT P_Message VARCHAR(255), OUT P_Result BOOL)
BEGIN
    DECLARE id INT DEFAULT (SELECT MIN(SP_Mail_ID) FROM Lx_SP_Mail WHERE NOT SP_Mail_Taken);
    IF id IS NULL THEN
        SET P_Result = FALSE, P_Message = 'no mail left';
    ELSE
        SET Mail_Address = (SELECT SP_Mail_Address FROM Lx_SP_Mail WHERE SP_Mail_ID = id);
        UPDATE Lx_SP_Mail SET SP_Mail_Taken = TRUE WHERE SP_Mail_ID = id;
        SET P_Message = CONCAT((SELECT COUNT(*) FROM Lx_SP_Mail WHERE NOT SP_Mail_Taken), ' left');
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_SP_Add_Mobile //
CREATE PROCEDURE P_SP_Add_Mobile(Mobile_Text VARCHAR(50), OUT P_Result BOOL)
BEGIN
    IF EXISTS (SELECT 1 FROM Lx_SP_Mobile WHERE SP_Mobile_Number = Mobile_Text) THEN
        SET P_Result = FALSE;
    ELSE
        INSERT INTO Lx_SP_Mobile (SP_Mobile_Number) VALUES (IFNULL(Mobile_Text, ''));
        SET P_Result = TRUE;
    END IF;
END //

DROP PROCEDURE IF EXISTS P_SP_GetMobile //
CREATE PROCEDURE P_SP_GetMobile(OUT Mobile_Text VARCHAR(50), OUT P_Result BOOL)
BEGIN
    DECLARE id INT DEFAULT (SELECT MIN(SP_Mobile_ID) FROM Lx_SP_Mobile WHERE NOT SP_Mobile_Taken);
    IF id IS NULL THEN
        SET P_Result = FALSE;
    ELSE
        SET Mobile_Text = (SELECT SP_Mobile_Number FROM Lx_SP_Mobile WHERE SP_Mobile_ID = id);
        UPDATE Lx_SP_Mobile SET SP_Mobile_Taken = TRUE WHERE SP_Mobile_ID = id;
        SET P_Result = TRUE;
    END IF;
END //

-- Statistics and banned words

DROP PROCEDURE IF EXISTS P_Get_Stat //
CREATE PROCEDURE P_Get_Stat(OUT P_Result BOOL)
BEGIN
    SELECT 'Users' AS Stat_Name, COUNT(*) AS Stat_Value FROM Lx_User
    UNION ALL SELECT 'Items', COUNT(*) FROM Lx_Item WHERE Item_Status
    UNION ALL SELECT 'Categories', COUNT(*) FROM Lx_Category WHERE Category_Status
    UNION ALL SELECT 'Regions', COUNT(*) FROM Lx_Region WHERE Region_Status;
    SET P_Result = TRUE;
END //

DROP PROCEDURE IF EXISTS P_Get_Blockwords //
CREATE PROCEDURE P_Get_Blockwords(OUT P_Result BOOL, OUT P_Message VARCHAR(255))
BEGIN
    SELECT Blockword_Text FROM Lx_Blockword ORDER BY Blockword_ID;
    SET P_Result = TRUE, P_Message = '';
END //

DELIMITER ;
