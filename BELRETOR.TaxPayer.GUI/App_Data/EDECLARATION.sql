-- The reference database (EDECLARATION.SDF). The build runs this with the sqlite3 tool; the
-- SQL Server Compact stand-in reads the file through SQLite. Column types are SQL Server
-- Compact's; an identity column is INTEGER PRIMARY KEY AUTOINCREMENT, which the stand-in
-- hands out as int.

CREATE TABLE dbo_Templates (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    TaxId nvarchar(50) COLLATE NOCASE,
    FullName nvarchar(1000),
    TemplateData image,
    Version smallint,
    CategoryId int
);

-- One row for each level of a template's category path, in order; Id is the template's.
CREATE TABLE dbo_Categories (
    Id int,
    Name nvarchar(255)
);

-- TemplateId is smallint: the program keeps it as a short.
CREATE TABLE dbo_Documents (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    TemplateId smallint,
    DocumentData image,
    CreatedOn datetime,
    IDNO nvarchar(50),
    Period nvarchar(50),
    Deleted bit NOT NULL DEFAULT 0,
    isComplete bit NOT NULL DEFAULT 0
);

CREATE TABLE dbo_UsersDocs (
    fk_user int,
    fk_document int
);

-- The administrator is inserted without canImportExcel and may import.
CREATE TABLE dbo_Users (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Login nvarchar(100) COLLATE NOCASE,
    usrPass nvarchar(100),
    isAdmin bit NOT NULL DEFAULT 0,
    Set_ID int,
    canImportExcel bit NOT NULL DEFAULT 1,
    isDeleted bit NOT NULL DEFAULT 0
);

-- A new set is not up to date: the program fills it from the up-to-date set.
CREATE TABLE dbo_ConstantsSets (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SetName nvarchar(100),
    IsUptoDate bit NOT NULL DEFAULT 0
);

CREATE TABLE dbo_AppSettings (
    [Name] nvarchar(100) COLLATE NOCASE,
    [Value] nvarchar(4000)
);

CREATE TABLE TemplateConstants (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    FullName nvarchar(1000),
    KeyValue nvarchar(4000),
    KeyName nvarchar(100) COLLATE NOCASE,
    KeyType smallint,
    Classifier_ID int,
    Set_ID int
);

CREATE TABLE Classifiers (
    IDClassifier smallint,
    [Key] nvarchar(255),
    [Value] nvarchar(1000)
);
