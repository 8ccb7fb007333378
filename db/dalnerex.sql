-- dalnerex: the ticket master that the barcode scan looks up (served to SelmeLia by stubs/TdsServer)
CREATE DATABASE IF NOT EXISTS dalnerex CHARACTER SET utf8mb4;
USE dalnerex;
CREATE TABLE IF NOT EXISTS ETC二次寄存主檔 (
    tkt_no     VARCHAR(20) NOT NULL PRIMARY KEY,
    車牌號碼   VARCHAR(20),
    寄存日期   VARCHAR(20),
    寄存時間   VARCHAR(20),
    出場日期   VARCHAR(20),
    出場時間   VARCHAR(20),
    車道       VARCHAR(20),
    金額       VARCHAR(20),
    付款方式   VARCHAR(20),
    發票號碼   VARCHAR(20),
    備註       VARCHAR(100),
    寄存狀態   VARCHAR(20)
);
