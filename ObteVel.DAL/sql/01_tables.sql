-- ObteVel database (MariaDB port of the SQL Server database behind the DAL): tables.
-- Loaded by site.sh with sql_mode MSSQL; strings in single quotes.

-- 代理商
create table Proxy (
    ProxyID int not null auto_increment primary key,
    account varchar(50) not null unique,
    password varchar(64) not null,
    bankPassword varchar(64) not null default '',
    name varchar(50) not null default '',
    phone varchar(50) not null default '',
    qq varchar(50) not null default '',
    score bigint not null default 0,
    belongsAgent int not null default 0,
    ProxyLevel int not null default 1,
    authority boolean not null default 0,
    freezeState boolean not null default 0,
    isOnLine boolean not null default 0,
    assignProportion int not null default 0,
    ProfitProportion int not null default 0,
    allTax bigint not null default 0,
    tmpTax bigint not null default 0,
    totalUpScore bigint not null default 0,
    totalDownScore bigint not null default 0,
    members int not null default 0,
    activeMembers int not null default 0,
    registerDate datetime not null default current_timestamp,
    registerIP varchar(50) not null default '',
    lastLoginDate datetime null,
    lastLoginIP varchar(50) not null default ''
);

-- 代理商的操作员
create table Operator (
    OperatorId int not null auto_increment primary key,
    ProxyId int not null,
    Account varchar(50) not null unique,
    Password varchar(64) not null,
    OperatePassword varchar(64) not null default '',
    QQ varchar(50) not null default '',
    WeChat varchar(50) not null default '',
    RegDate datetime not null default current_timestamp,
    Authority varchar(200) not null default '',
    IsEnabled boolean not null default 1,
    QuotaScore bigint not null default 0
);

-- 系统设置
create table SystemSet (
    Name varchar(50) not null primary key,
    Value varchar(500) not null default '',
    Description varchar(200) not null default ''
);

-- 系统状态（游戏重点参数）
create table SystemStatusInfo (
    StatusName varchar(50) not null primary key,
    StatusTip varchar(200) not null default '',
    StatusString varchar(200) not null default '',
    StatusValue int not null default 0,
    StatusDescription varchar(200) not null default ''
);

-- 操作日志
create table OperateRecord (
    operateRId int not null auto_increment primary key,
    userId int not null,
    operateType varchar(50) not null,
    operateContent varchar(500) not null default '',
    operateIp varchar(50) not null default '',
    beOperatePerson varchar(50) not null default '',
    operateTime datetime not null default current_timestamp
);

-- 会员（游戏用户与其平台记录合为一表）
create table Members (
    UserID int not null auto_increment primary key,
    UserName varchar(50) not null default '',
    NickName varchar(50) not null default '',
    Password varchar(64) not null default '',
    BankPassword varchar(64) not null default '',
    RealName varchar(50) not null default '',
    Sex smallint not null default 0,
    Phone varchar(50) not null default '',
    QQ varchar(50) not null default '',
    CardID varchar(50) not null default '',
    IsRobot int not null default 0,
    Disabled int not null default 0,
    LockMachine int not null default 0,
    MachineSerial varchar(50) not null default '',
    belongsAgent int not null default 0,
    Score bigint not null default 0,
    InsureScore bigint not null default 0,
    Revenue bigint not null default 0,
    allRebate int not null default 0,
    tmpTax bigint not null default 0,
    allTax bigint not null default 0,
    totalUpScore bigint not null default 0,
    totalDownScore bigint not null default 0,
    totalWin bigint not null default 0,
    ControlValue bigint not null default 0,
    OtherOperator varchar(50) not null default '',
    RecommendUserType int not null default 0,
    RecommendUserName varchar(50) not null default '',
    RecommendUserId int not null default 0,
    RegisterDate datetime not null default current_timestamp,
    RegisterIP varchar(50) not null default '',
    RegisterMachine varchar(50) not null default '',
    kx int not null default 0,
    key (belongsAgent),
    key (UserName)
) auto_increment = 10001;

-- 游戏用户（游戏服务器的用户表，即会员表）
create view tusers as
select UserID, UserName, Password, IsRobot, CardID, RealName, Sex, Phone, QQ, BankPassword,
       cast(belongsAgent as char(11)) as AgentID, Disabled
from Members;

-- 用户财富（钱包分与银行分）
create view WEALTH as
select UserID as UserId, Score, InsureScore, Score as Gold, Revenue from Members;

-- 上下分记录：Type 0 代理对会员，1 代理对代理；Calculated(operate) 0 上分，1 下分，2 在线下分
create table ScoreChangeRecord (
    ID int not null auto_increment primary key,
    SerialNumber varchar(50) not null default '',
    SrcScore bigint not null default 0,
    Operator int not null,
    Target int not null,
    ChangeScore bigint not null,
    Calculated int not null,
    operate int as (Calculated) virtual,
    proxyId int as (Operator) virtual,
    Type int not null,
    IP varchar(50) not null default '',
    HandlerUserAccount varchar(50) not null default '',
    CreateTime datetime not null default current_timestamp,
    key (Operator),
    key (Target)
);

-- 游戏记录（游戏服务器写入）：ChangeMoney 输赢分，Revenue 税收
create table GameRecord (
    RecordID int not null auto_increment primary key,
    UserID int not null,
    KindID int not null,
    ServerID int not null default 0,
    BetScore bigint not null default 0,
    ChangeMoney bigint not null default 0,
    Revenue bigint not null default 0,
    RecordTime datetime not null default current_timestamp,
    key (UserID),
    key (RecordTime)
);

-- 游戏列表
create table GameGame (
    KindID int not null primary key,
    SortID int not null default 0,
    NameID int not null default 0,
    Version varchar(20) not null default '',
    Enable int not null default 1,
    ChannelId int not null default 0,
    ComName varchar(50) not null default '',
    ProName varchar(50) not null default '',
    ComProcess varchar(50) not null default ''
);

-- 充值提现订单（游戏客户端提交）：OrderType 200 充值，201 提现；OrderStatus 0 待处理，1 完成，-1 取消
create table PayOrder (
    OrderId bigint not null auto_increment primary key,
    OrderNo varchar(50) not null default '',
    UserId int not null,
    ProxyId int not null default 0,
    OrderStatus int not null default 0,
    PayAmount bigint not null default 0,
    GameAmount bigint not null default 0,
    ThreeOrderNo varchar(50) not null default '',
    OrderType int not null,
    orderCategory int not null default 0,
    OrderTime datetime not null default current_timestamp,
    submitRemark varchar(200) not null default '',
    CancelRemark varchar(200) not null default '',
    HandlerUserAccount varchar(50) not null default '',
    HandleTime datetime null,
    key (UserId),
    key (ProxyId)
);
