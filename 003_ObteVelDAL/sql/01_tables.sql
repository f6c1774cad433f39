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
