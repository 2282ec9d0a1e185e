-- Schema of Config/data/db.s3db; the build makes the database from this file.
CREATE TABLE Config (Id INTEGER PRIMARY KEY AUTOINCREMENT, [Key] TEXT, Value TEXT, Description TEXT);
INSERT INTO Config ([Key], Value, Description) VALUES ('INFORMMODE', '1', '通知方式');

CREATE TABLE Account (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountType INTEGER, AccountName TEXT, AccountPassword TEXT,
  TaobaoLoginParams TEXT, PaipaiLoginParams TEXT, AutoDelivery INTEGER, ChatToolDelivery INTEGER, RemarkDelivery INTEGER,
  AccountEmailDelivery INTEGER, MessageBoxEmailDelivery INTEGER, ScanUnDeliveryOrderCycle INTEGER, AutoEvaluate INTEGER,
  NoticeMinimumNumberOfInventory INTEGER, InventoryNotice_Software INTEGER, Email TEXT, Inform_SenderEmail TEXT,
  Inform_SenderName TEXT, Inform_SenderUserLoginName TEXT, Inform_SenderUserPassword TEXT, Inform_SenderSMTPServerUrl TEXT,
  Inform_CopyToMe INTEGER, EvaluateContent TEXT, EvaluateType INTEGER, ScanUnEvaluateOrderCycle INTEGER,
  ScanUnEvaluateOrder_First_Days INTEGER, ScanUnEvaluateOrder_SecondMore_Minute INTEGER,
  ScanUnDeliveryOrder_First_Days INTEGER, ScanUnDeliveryOrder_SecondMore_Minute INTEGER, AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE Product (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountId INTEGER, ProductName TEXT, ProductFullName TEXT,
  ProductRemark TEXT, MaxBuyLimit INTEGER, IsSendCard INTEGER, IsVirtual INTEGER, AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE ChargeCard (Id INTEGER PRIMARY KEY AUTOINCREMENT, ProductId INTEGER, CardNo TEXT, CardPassword TEXT,
  OrderNo TEXT, UsedUser TEXT, Status INTEGER, AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE BlackList (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountId INTEGER, BlackName TEXT, Remark TEXT,
  AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE AccountLog (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountId INTEGER, Subject TEXT, Remark TEXT,
  AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE EmailInform (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountId INTEGER, Receiver TEXT, CCTo TEXT, BCCTo TEXT,
  Subject TEXT, Content TEXT, Status INTEGER, Remark TEXT, AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE QQInform (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountId INTEGER, Receiver TEXT, Subject TEXT,
  Status INTEGER, Remark TEXT, AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE WWInform (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountId INTEGER, Receiver TEXT, Subject TEXT,
  Status INTEGER, Remark TEXT, AddTime TEXT, Sign INTEGER DEFAULT 1);

CREATE TABLE RemarkInform (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountId INTEGER, Receiver TEXT, Subject TEXT,
  Status INTEGER, Remark TEXT, AddTime TEXT, Sign INTEGER DEFAULT 1);
