-- homebuh.sql: schema and seed rows of the HomeBuh database, for the replacement of SQL Server Compact
-- over SQLite (stubs/System.Data.SqlServerCe). Program.Main creates homebuh.sdf with SqlCeEngine.CreateDatabase()
-- and runs this script statement by statement through SqlCeCommand.ExecuteNonQuery.
-- Format rule: every statement ends with ';' at the end of a line, and no other line ends with ';',
-- so the script can be split on lines ending with ';'. The statements are SQLite DDL/DML; the
-- replacement passes CREATE/PRAGMA statements through untranslated.
-- Declared type names are kept as in SQL CE (int, money, float, bit, datetime, nvarchar(n)) so that
-- (a) SQLite affinity is right: int -> INTEGER, float -> REAL, money/bit/datetime -> NUMERIC, nvarchar -> TEXT
-- (b) the replacement can map sqlite3_column_decltype back to the .NET type SQL CE returned.
-- Identity keys: Cikl INTEGER PRIMARY KEY AUTOINCREMENT (never reused, like an IDENTITY column).
-- Dates: stored as TEXT 'yyyy-MM-dd HH:mm:ss' (the replacement rewrites every date literal to this form).
-- Foreign keys are enforced only when the connection runs PRAGMA foreign_keys=ON (the replacement must do so on every Open).
PRAGMA foreign_keys = ON;

CREATE TABLE Users (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            nvarchar(50)  NOT NULL COLLATE NOCASE,   -- the user's display name (here Name is text!)
    Password        nvarchar(50),
    PassExists      bit           NOT NULL DEFAULT 0,
    RemindQuestion  nvarchar(100) COLLATE NOCASE,
    RemindAnswer    nvarchar(100),
    LastUser        bit           NOT NULL DEFAULT 0
);

CREATE TABLE CurrencyList (                                  -- reference list of world currencies (seeded below)
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    NameCurrency    nvarchar(100) NOT NULL COLLATE NOCASE,   -- the only column besides Cikl the visible code uses
    NameShort       nvarchar(10)  COLLATE NOCASE,            -- ASSUMED (AddCurrency.cs is missing)
    ValId           nvarchar(3)   COLLATE NOCASE             -- ASSUMED ISO 4217 code (AddCurrency.ValId text box)
);

CREATE TABLE Currency (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    NameCurrency    nvarchar(100) COLLATE NOCASE,
    NameFull        nvarchar(100) NOT NULL COLLATE NOCASE,
    NameShort       nvarchar(10)  COLLATE NOCASE,
    CurDefault      bit           NOT NULL DEFAULT 0,
    CurrencyList    int           REFERENCES CurrencyList(Cikl),
    NumCurrencyUser int,
    mrate           bit           NOT NULL DEFAULT 0
);

CREATE TABLE Accounts (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         nvarchar(50)  NOT NULL COLLATE NOCASE,
    Note            nvarchar(150) COLLATE NOCASE,
    Name            int           NOT NULL REFERENCES Users(Cikl)
);

CREATE TABLE Units (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            int           NOT NULL REFERENCES Users(Cikl),
    Unit            nvarchar(50)  NOT NULL COLLATE NOCASE
);

CREATE TABLE CategoryExpenses (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            int           NOT NULL REFERENCES Users(Cikl),
    Category        nvarchar(50)  NOT NULL COLLATE NOCASE
);

CREATE TABLE SubcategoryExpenses (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Category        int           NOT NULL REFERENCES CategoryExpenses(Cikl) ON DELETE CASCADE,
    Subcategory     nvarchar(50)  NOT NULL COLLATE NOCASE,   -- '' = hidden placeholder row, one per category
    Unit            int           REFERENCES Units(Cikl)     -- remembered unit, nullable
);

CREATE TABLE CategoryIncomes (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            int           NOT NULL REFERENCES Users(Cikl),
    Category        nvarchar(50)  NOT NULL COLLATE NOCASE
);

CREATE TABLE SubcategoryIncomes (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Category        int           NOT NULL REFERENCES CategoryIncomes(Cikl) ON DELETE CASCADE,
    Subcategory     nvarchar(50)  NOT NULL COLLATE NOCASE,
    Unit            int           REFERENCES Units(Cikl)
);

CREATE TABLE DebtorsList (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            int           NOT NULL REFERENCES Users(Cikl),
    FIO             nvarchar(100) NOT NULL COLLATE NOCASE
);

CREATE TABLE CreditorsList (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            int           NOT NULL REFERENCES Users(Cikl),
    FIO             nvarchar(100) NOT NULL COLLATE NOCASE
);

CREATE TABLE StartBalans (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    AccountSb       int           NOT NULL REFERENCES Accounts(Cikl),
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    StartBalans     money         NOT NULL,
    MyDate          datetime      NOT NULL
);

CREATE TABLE Expenses (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         int           NOT NULL REFERENCES Accounts(Cikl),
    MyDate          datetime      NOT NULL,
    Subcategory     int           NOT NULL REFERENCES SubcategoryExpenses(Cikl),
    Quantity        float,
    Unit            int           REFERENCES Units(Cikl),
    Note            nvarchar(150) COLLATE NOCASE,
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    Money           money         NOT NULL,
    Rate            float                                     -- NULL for the default currency
);

CREATE TABLE Incomes (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         int           NOT NULL REFERENCES Accounts(Cikl),
    MyDate          datetime      NOT NULL,
    Subcategory     int           NOT NULL REFERENCES SubcategoryIncomes(Cikl),
    Quantity        float,
    Unit            int           REFERENCES Units(Cikl),    -- "alter table incomes alter column unit int null"
    Note            nvarchar(150) COLLATE NOCASE,
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    Money           money         NOT NULL,
    Rate            float
);

CREATE TABLE Debtors (
    PkCikl           int,
    Cikl             INTEGER PRIMARY KEY AUTOINCREMENT,
    Account          int           NOT NULL REFERENCES Accounts(Cikl),
    DebtorsList      int           NOT NULL REFERENCES DebtorsList(Cikl),
    MyDate           datetime      NOT NULL,
    NumCurrency      int           NOT NULL REFERENCES Currency(Cikl),
    Rate             float,
    Money            money         NOT NULL,
    Total            money,
    DebtPercent      float,
    PercentPeriod    int,
    PercentStr       int,
    PercentPeriodStr int,
    DebtTypeAnn      bit           NOT NULL DEFAULT 0,
    DebtStatus       bit           NOT NULL DEFAULT 0,
    Note             nvarchar(150) COLLATE NOCASE,
    DateClose        datetime
);

CREATE TABLE Creditors (
    PkCikl           int,
    Cikl             INTEGER PRIMARY KEY AUTOINCREMENT,
    Account          int           NOT NULL REFERENCES Accounts(Cikl),
    CreditorsList    int           NOT NULL REFERENCES CreditorsList(Cikl),
    MyDate           datetime      NOT NULL,
    NumCurrency      int           NOT NULL REFERENCES Currency(Cikl),
    Rate             float,
    Money            money         NOT NULL,
    Total            money,
    DebtPercent      float,
    PercentPeriod    int,
    PercentStr       int,
    PercentPeriodStr int,
    DebtTypeAnn      bit           NOT NULL DEFAULT 0,
    DebtStatus       bit           NOT NULL DEFAULT 0,
    Note             nvarchar(150) COLLATE NOCASE,
    DateClose        datetime
);

CREATE TABLE DebtorsBack (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    CiklDebt        int           NOT NULL REFERENCES Debtors(Cikl),
    MyDate          datetime      NOT NULL,
    Money           money         NOT NULL,
    Rate            float,
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    Note            nvarchar(150) COLLATE NOCASE
);

CREATE TABLE CreditorsBack (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    CiklCred        int           NOT NULL REFERENCES Creditors(Cikl),
    MyDate          datetime      NOT NULL,
    Money           money         NOT NULL,
    Rate            float,
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    Note            nvarchar(150) COLLATE NOCASE
);

CREATE TABLE AccountTransfer (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    MyDate          datetime      NOT NULL,
    AccountIn       int           NOT NULL REFERENCES Accounts(Cikl),
    AccountOut      int           NOT NULL REFERENCES Accounts(Cikl),
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    MyMoney         money         NOT NULL,
    Note            nvarchar(150) COLLATE NOCASE
);

CREATE TABLE Exchange (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         int           NOT NULL REFERENCES Accounts(Cikl),
    MyDate          datetime      NOT NULL,
    NumCurrencyIn   int           NOT NULL REFERENCES Currency(Cikl),
    NumCurrencyOut  int           NOT NULL REFERENCES Currency(Cikl),
    MoneyIn         money         NOT NULL,
    MoneyOut        money         NOT NULL,
    Note            nvarchar(150) COLLATE NOCASE
);

CREATE TABLE Rate (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    MyCurrency      int           NOT NULL REFERENCES Currency(Cikl),
    MyDate          datetime      NOT NULL,
    Rate            float         NOT NULL
);

-- The four tables below are given exactly by MainForm.cs:297-376 (IDENTITY (2,1): first Cikl is 2).
CREATE TABLE PlanIncomes (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         int           NOT NULL REFERENCES Accounts(Cikl),
    MyDate          datetime      NOT NULL,
    Period          int           NOT NULL,
    Days            int,
    Subcategory     int           NOT NULL REFERENCES SubcategoryIncomes(Cikl),
    Quantity        float,
    Unit            int           REFERENCES Units(Cikl),
    Active          bit           NOT NULL,
    Note            nvarchar(150) COLLATE NOCASE,
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    Money           money         NOT NULL
);

CREATE TABLE PlanExpenses (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         int           NOT NULL REFERENCES Accounts(Cikl),
    MyDate          datetime      NOT NULL,
    Period          int           NOT NULL,
    Days            int,
    Subcategory     int           NOT NULL REFERENCES SubcategoryExpenses(Cikl),
    Quantity        float,
    Unit            int           REFERENCES Units(Cikl),
    Note            nvarchar(150) COLLATE NOCASE,
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    Active          bit           NOT NULL,
    Money           money         NOT NULL
);

CREATE TABLE BudgetExp (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            int           NOT NULL REFERENCES Users(Cikl),
    MyYear          int           NOT NULL,
    MyMonth         int           NOT NULL,
    Category        int           NOT NULL REFERENCES CategoryExpenses(Cikl),
    Subcategory     int           REFERENCES SubcategoryExpenses(Cikl),
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    MoneyPlan       money         NOT NULL,
    Note            nvarchar(150) COLLATE NOCASE
);

CREATE TABLE BudgetInc (
    PkCikl          int,
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Name            int           NOT NULL REFERENCES Users(Cikl),
    MyYear          int           NOT NULL,
    MyMonth         int           NOT NULL,
    Category        int           NOT NULL REFERENCES CategoryIncomes(Cikl),
    Subcategory     int           REFERENCES SubcategoryIncomes(Cikl),
    NumCurrency     int           NOT NULL REFERENCES Currency(Cikl),
    MoneyPlan       money         NOT NULL,
    Note            nvarchar(150) COLLATE NOCASE
);

-- Derived/cache tables rebuilt by MainForm.BuildAccounts/BuildAccountsDetail. No foreign keys on purpose:
-- user deletion (Users.cs:324) deletes Accounts without clearing these tables first.
CREATE TABLE AccountsTemp (
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         int           NOT NULL,
    Currency        int           NOT NULL,
    StartBalans     money,
    Expenses        money,
    Incomes         money
);

CREATE TABLE AccountsDetail (
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,       -- ASSUMED (never read by the code)
    Account         int           NOT NULL,
    MyDate          datetime      NOT NULL
);

CREATE TABLE AccountsDetailTemp (
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,
    Account         int           NOT NULL,
    MyDate          datetime      NOT NULL,
    Currency        int           NOT NULL,
    Incomes         money,
    Expenses        money
);

-- Sync journals for the desktop version (filled only for rows whose PkCikl is not NULL).
CREATE TABLE DeletedItems (
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,       -- ASSUMED
    TableName       nvarchar(50)  NOT NULL,
    pkCikl          int           NOT NULL
);

CREATE TABLE ModifiedItems (
    Cikl            INTEGER PRIMARY KEY AUTOINCREMENT,       -- ASSUMED
    TableName       nvarchar(50)  NOT NULL,
    pkCikl          int           NOT NULL
);

-- Indexes: the final state produced by the 3.0 -> 3.5 upgrade branch of MainForm.cs:301-436
-- (UQ__*__Cikl unique indexes are implied by the primary keys; text columns use COLLATE BINARY in
-- indexes so that the index order does not depend on the NOCASE override registered by the replacement).
CREATE INDEX plan_in              ON PlanIncomes        (Account, NumCurrency, MyDate DESC);
CREATE INDEX plan_ex              ON PlanExpenses       (Account, NumCurrency, MyDate DESC);
CREATE INDEX rate_idx             ON Rate               (MyCurrency, MyDate DESC);
CREATE INDEX budget_ex            ON BudgetExp          (Name, NumCurrency, MyYear DESC, MyMonth DESC);
CREATE INDEX budget_in            ON BudgetInc          (Name, NumCurrency, MyYear DESC, MyMonth DESC);
CREATE INDEX cikl_name            ON Accounts           (Name);
CREATE UNIQUE INDEX accDetDateDesc       ON AccountsDetail     (Account, MyDate DESC);
CREATE INDEX AccountTrans         ON AccountTransfer    (AccountIn, AccountOut);
CREATE INDEX AccountTransIn       ON AccountTransfer    (AccountIn, NumCurrency, MyDate DESC);
CREATE INDEX AccountTransOut      ON AccountTransfer    (AccountOut, NumCurrency, MyDate DESC);
CREATE UNIQUE INDEX accDetailtmpDateDesc ON AccountsDetailTemp (Account, Currency, MyDate DESC);
CREATE INDEX complex_cre          ON Creditors          (Account, NumCurrency, MyDate DESC);
CREATE INDEX byciklcred           ON CreditorsBack      (CiklCred, NumCurrency, MyDate DESC);
CREATE INDEX complex_deb          ON Debtors            (Account, NumCurrency, MyDate DESC);
CREATE INDEX bycikldebt           ON DebtorsBack        (CiklDebt, NumCurrency, MyDate DESC);
CREATE INDEX exch_date1           ON Exchange           (Account, NumCurrencyOut, MyDate DESC);
CREATE INDEX exch_date2           ON Exchange           (Account, NumCurrencyIn, MyDate DESC);
CREATE INDEX complex_ex2          ON Expenses           (Account, NumCurrency, MyDate DESC);
CREATE INDEX complex_in           ON Incomes            (Account, NumCurrency, MyDate DESC);
CREATE INDEX st_date              ON StartBalans        (AccountSb, NumCurrency, MyDate DESC);
CREATE INDEX cat_exp1             ON SubcategoryExpenses(Category);
CREATE INDEX cat_exp2             ON CategoryExpenses   (Name, Category COLLATE BINARY);
CREATE INDEX cat_in1              ON SubcategoryIncomes (Category);
CREATE INDEX cat_in2              ON CategoryIncomes    (Name, Category COLLATE BINARY);

-- IDENTITY (2,1) of MainForm.cs:297-376: make the first generated Cikl 2.
INSERT INTO sqlite_sequence (name, seq) VALUES ('PlanIncomes', 1), ('PlanExpenses', 1), ('BudgetExp', 1), ('BudgetInc', 1);

-- Seed data (see section 1.6): the currency picker needs CurrencyList rows, and the program crashes at
-- start-up (PlanIncomesEvent.cs:59, Rows[0]) unless Currency has at least one row; one must be CurDefault=1.
-- World currencies; the first one (Cikl 1) is the default currency below.
INSERT INTO CurrencyList (NameCurrency, NameShort, ValId) VALUES
    ('Российский рубль', 'руб.', 'RUB'),
    ('Доллар США', '$', 'USD'),
    ('Евро', '€', 'EUR'),
    ('Украинская гривна', 'грн.', 'UAH'),
    ('Белорусский рубль', 'Br', 'BYN'),
    ('Казахстанский тенге', '₸', 'KZT'),
    ('Фунт стерлингов', '£', 'GBP'),
    ('Швейцарский франк', 'CHF', 'CHF'),
    ('Японская иена', '¥', 'JPY'),
    ('Китайский юань', '¥', 'CNY'),
    ('Австралийский доллар', 'A$', 'AUD'),
    ('Азербайджанский манат', '₼', 'AZN'),
    ('Армянский драм', '֏', 'AMD'),
    ('Болгарский лев', 'лв', 'BGN'),
    ('Бразильский реал', 'R$', 'BRL'),
    ('Венгерский форинт', 'Ft', 'HUF'),
    ('Гонконгский доллар', 'HK$', 'HKD'),
    ('Грузинский лари', '₾', 'GEL'),
    ('Датская крона', 'kr', 'DKK'),
    ('Израильский шекель', '₪', 'ILS'),
    ('Индийская рупия', '₹', 'INR'),
    ('Канадский доллар', 'C$', 'CAD'),
    ('Киргизский сом', 'сом', 'KGS'),
    ('Молдавский лей', 'L', 'MDL'),
    ('Новозеландский доллар', 'NZ$', 'NZD'),
    ('Норвежская крона', 'kr', 'NOK'),
    ('Польский злотый', 'zł', 'PLN'),
    ('Румынский лей', 'lei', 'RON'),
    ('Сингапурский доллар', 'S$', 'SGD'),
    ('Таджикский сомони', 'SM', 'TJS'),
    ('Турецкая лира', '₺', 'TRY'),
    ('Туркменский манат', 'm', 'TMT'),
    ('Узбекский сум', 'сўм', 'UZS'),
    ('Чешская крона', 'Kč', 'CZK'),
    ('Шведская крона', 'kr', 'SEK'),
    ('Южноафриканский рэнд', 'R', 'ZAR'),
    ('Южнокорейская вона', '₩', 'KRW'),
    ('Мексиканское песо', 'Mex$', 'MXN'),
    ('Египетский фунт', 'E£', 'EGP'),
    ('Дирхам ОАЭ', 'AED', 'AED'),
    ('Таиландский бат', '฿', 'THB'),
    ('Вьетнамский донг', '₫', 'VND'),
    ('Индонезийская рупия', 'Rp', 'IDR'),
    ('Сербский динар', 'дин.', 'RSD');
INSERT INTO Currency (NameCurrency, NameFull, NameShort, CurDefault, CurrencyList, NumCurrencyUser, mrate)
    VALUES ('Российский рубль', 'Рубль', 'руб.', 1, 1, 1, 0);
